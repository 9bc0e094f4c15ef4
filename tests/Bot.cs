using System;
using System.Linq;
using UnityEngine;

/// <summary>Plays a run through the console's commands as a player would: clears the room, walks through the next door, takes the lift.</summary>
public static class Bot {
    public static Controller Controller => GameObject.Find("GameManager")?.GetComponent<Controller>();
    public static Player Player => GameObject.Find("Player")?.GetComponent<Player>();

    /// <summary>Turns the player to face a point (through the gyroscope, as the console's turn does).</summary>
    public static void Face(Vector3 target) {
        Vector3 d = target - Player.transform.position;
        float bearing = (float)(Math.Atan2(d.x, d.z) * 180 / Math.PI) - Player.transform.eulerAngles.y;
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
    private static bool Threatened => Time.timeScale > 0 && (Player.Health < 80
        || GameObject.FindGameObjectsWithTag("Enemy").Any(e => Flat(e.transform.position, Player.transform.position) < 6));

    /// <summary>Walks to a point, a short stretch at a time, facing it again before each, until it arrives or is threatened.</summary>
    public static void WalkTo(Vector3 target, float within = 0.5f) {
        var where = (Controller.buildingLevel, Controller.currentRoom);
        for (int i = 0; i < 40 && Player != null && Flat(target, Player.transform.position) > within; i++) {
            if (Controller == null || (Controller.buildingLevel, Controller.currentRoom) != where || Threatened) { return; }
            Face(target);
            float seconds = Math.Min(Flat(target, Player.transform.position) / 3f, 2f);
            GameConsole.Do($"walk {Math.Max(seconds, 0.05f):0.00}");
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
        GameObject enemy = GameObject.FindGameObjectsWithTag("Enemy").OrderBy(e => Flat(e.transform.position, Player.transform.position)).FirstOrDefault();
        GameObject pack = GameObject.FindGameObjectsWithTag("Pack").OrderBy(p => Flat(p.transform.position, Player.transform.position)).FirstOrDefault();
        bool lowOnAmmo = Player.weapon is Gun gun && gun.AmmoLeft + gun.BulletsLeftInMagazine < gun.stats.maxAmmo / 3;
        if (pack != null && enemy == null) { WalkTo(pack.transform.position, 0.2f); return; }
        if (pack != null && lowOnAmmo) { Face(pack.transform.position); GameConsole.Do("walk 0.5"); return; }
        if (enemy != null) {
            Face(enemy.transform.position);
            float reach = Player.weapon is Melee ? 4 : 10;
            if (Flat(enemy.transform.position, Player.transform.position) > reach) { GameConsole.Do(reach < 10 ? "walk 0.3" : "walk 0.5"); }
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

    /// <summary>Acts until the condition holds or the run ends (or stands still: no new room or kill in 300 steps); true when the condition held.</summary>
    public static bool PlayUntil(Func<bool> done, int steps = 600) {
        var progress = (0, 0, 0, 0);
        for (int i = 0, still = 0; i < steps && still < 300; i++) {
            if (done()) { return true; }
            if (Controller == null || Player == null) { return done(); }
            var now = (Controller.currentWorld?.WorldNumber ?? 0, Controller.buildingLevel, Controller.currentRoom, Controller.matchResult.enemiesKilled);
            still = now == progress ? still + 1 : 0;
            progress = now;
            Act();
        }
        return done();
    }
}
