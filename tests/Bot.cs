using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>Plays a run through the console's commands as a player would: clears the room, walks through the next door, takes the lift.</summary>
public static class Bot {
    public static Controller Controller => GameObject.Find("GameManager")?.GetComponent<Controller>();
    public static Player Player => GameObject.Find("Player")?.GetComponent<Player>();
    /// <summary>Packs that the bot walked at without getting nearer (something stands in the way): not tried again this run.</summary>
    private static readonly HashSet<GameObject> unreachable = new HashSet<GameObject>();

    /// <summary>Turns the player to face a point (through the gyroscope, as the console's turn does).</summary>
    public static void Face(Vector3 target) {
        Player player = Player;
        if (player == null) { return; }
        Vector3 d = target - player.transform.position;
        float bearing = (float)(Math.Atan2(d.x, d.z) * 180 / Math.PI) - player.transform.eulerAngles.y;
        bearing = ((bearing % 360) + 540) % 360 - 180;
        if (Math.Abs(bearing) > 1) { GameConsole.Do($"turn {bearing:0.#}"); }
    }

    /// <summary>The touch that fires the player's weapon: the machine gun fires while held, bows shoot when released after charging.</summary>
    public static string Attack => Player.weapon.weaponType switch {
        WeaponType.Machinegun => "tap 0.5",
        WeaponType.Bow => "tap 1.1",
        WeaponType.Slingshot => "tap 0.6",
        _ => "tap",
    };

    public static float Flat(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, 0, a.z - b.z).magnitude;

    /// <summary>Hurt, or an enemy close by: time to stop walking and fight or heal.</summary>
    private static bool Threatened(Player player) => Time.timeScale > 0 && (player.Health < 80
        || GameObject.FindGameObjectsWithTag("Enemy").Any(e => Flat(e.transform.position, player.transform.position) < 6));

    /// <summary>Walks to a point, a short stretch at a time, facing it again before each, until it arrives, is threatened,
    /// the run or room ends, or it has got no nearer for three seconds of frames; false when it gave up so.</summary>
    public static bool WalkTo(Vector3 target, float within = 0.5f) {
        Controller c = Controller;
        var where = (c?.buildingLevel, c?.currentRoom);
        float nearest = float.MaxValue;
        for (int since = Engine.Frame; ; ) {
            Player player = Player;
            c = Controller;
            if (player == null || c == null || (c.buildingLevel, c.currentRoom) != where || Threatened(player)) { return true; }
            float left = Flat(target, player.transform.position);
            if (left <= within) { return true; }
            if (left < nearest - 0.1f) { (nearest, since) = (left, Engine.Frame); }
            else if (Engine.Frame - since > 90) { return false; }
            Face(target);
            GameConsole.Do($"walk {Math.Max(Math.Min(left / 3f, 2f), 0.05f):0.00}");
            if (Time.timeScale == 0) { GameConsole.Do("tap"); }
        }
    }

    /// <summary>One decision: answer a tutorial panel, heal, pick up loot, shoot the nearest enemy, or move on to the lift or the next door.</summary>
    public static void Act() {
        if (Time.timeScale == 0) {
            string screen = GameConsole.Screen();
            GameConsole.Do(screen.Contains(MyStrings.TutorialText.ReloadText) ? "swipe left"
                : screen.Contains(MyStrings.TutorialText.PotionText) ? "swipe right" : "tap");
            return;
        }
        Controller c = Controller;
        if (Player.Health < 80 && Player.HealthpackNumber > 0) { GameConsole.Do("swipe right"); }
        Player player = Player;
        if (player == null) { return; }
        GameObject enemy = GameObject.FindGameObjectsWithTag("Enemy").OrderBy(e => e.transform.position.y > 1.5f)
            .ThenBy(e => Flat(e.transform.position, player.transform.position)).FirstOrDefault();
        GameObject pack = GameObject.FindGameObjectsWithTag("Pack").Where(p => !unreachable.Contains(p))
            .OrderBy(p => Flat(p.transform.position, player.transform.position)).FirstOrDefault();
        bool lowOnAmmo = player.weapon is Gun gun && gun.AmmoLeft + gun.BulletsLeftInMagazine < gun.stats.maxAmmo / 3;
        if (pack != null && enemy == null) { if (!WalkTo(pack.transform.position, 0.2f)) { unreachable.Add(pack); } return; }
        if (pack != null && lowOnAmmo) { Face(pack.transform.position); GameConsole.Do("walk 0.5"); return; }
        if (enemy != null) {
            Face(enemy.transform.position);
            if (Player == null || enemy == null) { return; }
            float reach = player.weapon is Melee ? 4 : 10;
            if (Flat(enemy.transform.position, player.transform.position) > reach) { GameConsole.Do(reach < 10 ? "walk 0.3" : "walk 0.5"); }
            else if (enemy.transform.position.y > 1.5f) { GameConsole.Do("wait 0.3"); } // still in the air after spawning: no shot reaches it
            else { GameConsole.Do(Attack); }
            return;
        }
        GameObject lift = GameObject.Find("Lift");
        if (lift != null) { WalkTo(lift.transform.position, 0.3f); GameConsole.Do("wait 0.2"); return; }
        DoorScript door = UnityEngine.Object.FindObjectsOfType<DoorScript>().FirstOrDefault(d => d.roomAfterDoor == c.currentRoom + 1 && !d.isLocked);
        if (door == null) { GameConsole.Do("wait 0.5"); return; }
        Vector3 center = c.rooms[c.currentRoom].center;
        Vector3 outward = Vector3.Normalize(new Vector3(door.transform.position.x - center.x, 0, door.transform.position.z - center.z));
        WalkTo(door.transform.position - outward * 2);
        WalkTo(door.transform.position + outward * 2.5f, 0.3f);
    }

    /// <summary>Acts until the condition holds or the run ends (or stands still: no new room, kill or pack taken in two minutes of frames); true when the condition held.</summary>
    public static bool PlayUntil(Func<bool> done, int steps = 600) {
        unreachable.Clear();
        var progress = (0, 0, 0, 0, 0);
        for (int i = 0, since = Engine.Frame; i < steps && Engine.Frame - since < 3600; i++) {
            if (done()) { return true; }
            Controller c = Controller;
            if (c == null || Player == null) { return done(); }
            var now = (c.currentWorld?.WorldNumber ?? 0, c.buildingLevel, c.currentRoom, c.matchResult.enemiesKilled, GameObject.FindGameObjectsWithTag("Pack").Length);
            if (now != progress) { (progress, since) = (now, Engine.Frame); }
            Act();
        }
        return done();
    }
}
