/*
 * Runs one play session from start to end screen. Init picks the world, difficulty and room size
 * from the play mode, then seeds one System.Random shared with DataManager. It builds the map,
 * spawns the player and creates the input, enemy, loot and music helpers, and Update forwards
 * input each frame while time is running. EnterRoom spawns enemies, a boss or a lift. FinishRoom
 * opens the next door, and FinishLevel either regenerates the map for the next building level or
 * records the match and tears everything down with LiteralDoom. Kill and pickup handlers add
 * counts, score, XP and coins to matchResult. Pausing means setting Time.timeScale to 0, which the
 * tutorial coroutines do while a panel is shown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static Scores;
using static Classes;
using System.Linq;

/**
 * Controller
 * Controller takes input from other classes, like InputManager.
 * Controller is also a monobehaviour, but has to create an empty gameobject as the controller, that is done in GameManager.
 * gameManager is the actual gameobjecty the controller is attached to because it has to controller setup.
 */
public class Controller : MonoBehaviour
{
    /// <summary>
    /// Its int value feeds the Practice room count in CreateMap and the spawn radius in Init. Story
    /// forces Hard, Tutorial forces Easy, and Practice copies it from DataManager.
    /// </summary>
    public DifficultyLevel difficulty;
    /// <summary>
    /// Null in Practice, so code that may run in Practice reads it through shouldUseWorld or the ?.
    /// operator.
    /// </summary>
    public World currentWorld;
    /// <summary>
    /// Map generation seed for the current level. NextLevel raises it by 1 to 20 before each new
    /// map.
    /// </summary>
    public int seed;

    /// <summary>
    /// Set in CreateMap. EnterRoom treats a room index equal to this count as the final room of the
    /// level.
    /// </summary>
    public int numberOfRooms;
    /// <summary>
    /// Used as the half-width of a square room around its center (see CheckIfPositionIsInRoom). Set
    /// once in Init, before CreateMap and before radiusOfNoSpawn need it.
    /// </summary>
    int roomSize;

    int rONS;
    /// <summary>
    /// The setter stores values below roomSize as given and replaces anything else with roomSize -
    /// 2; for example, roomSize 10 and value 12 store 8.
    /// </summary>
    public int radiusOfNoSpawn
    {
        get
        {
            return rONS;
        }
        private set
        {
            int newValue = value;
            if (newValue < roomSize)
            {
                rONS = newValue;
            }
            else
            {
                rONS = roomSize - 2;
            }
        }
    }
    /// <summary>
    /// Zero-based index of the current level in the world; only NextLevel raises it.
    /// </summary>
    public int buildingLevel { get; private set; }

    /// <summary>
    /// Index into rooms; EnterRoom sets it and NextLevel resets it to 0.
    /// </summary>
    public int currentRoom;
    public List<RoomClass> rooms = new List<RoomClass>();

    InputManager inputManager;

    TutorialInputManager tutorialInputManager;

    public Player player;
    public EnemyController enemyController;
    public LootDropper lootDropper { get; private set; }
    MusicManager musicManager;
    CanvasManager canvasManager;

    public PlayMode playMode { get; private set; }
    /// <summary>
    /// True when Init received a previous match result, meaning this session continues a Story run.
    /// </summary>
    public bool keptGoing { get; private set; }
    /// <summary>
    /// Story and Tutorial read room size and rooms per level from currentWorld. Practice reads them
    /// from settings and a difficulty formula, and also scales XP and coins down.
    /// </summary>
    public bool shouldUseWorld
    {
        get
        {
            return playMode == PlayMode.Story || playMode == PlayMode.Tutorial;
        }
    }

    /// <summary>
    /// One seeded generator drives the Practice room count, spawn positions, coin rolls and the
    /// next-level seed bump, and DataManager gets the same instance. Adding or reordering draws
    /// changes every later value for the same seed.
    /// </summary>
    public System.Random rngesus;

    public DataManager dataManager;

    public MatchResult matchResult;

    /// <summary>
    /// Time.time when Init ran; each end-of-match method stores the elapsed time since then.
    /// </summary>
    public float timeAtStart;

    /// <summary>
    /// Update returns early until Init has finished, because inputManager does not exist before
    /// that.
    /// </summary>
    bool hasStarted;

    //Tutorial coroutines
    Coroutine TutorialHitWallCoroutine;
    Coroutine TutorialFirstDamageCoroutine;
    Coroutine TutorialPickUpLootCoroutine;

    /// <summary>
    /// The GameManager prefab must carry a Controller component, since Init is called on whatever
    /// GetComponent returns.
    /// </summary>
    public static Controller CreateController(int seed, PlayMode playMode, MatchResult prevMatchResult)
    {
        //GameManager is an empty gameobject that's used to hold the controller. The actual gameobject the controller is attached to is the gameManager GameObject.

        GameObject controlManager = Instantiate(Resources.Load("Prefabs/GameManager", typeof(GameObject)), new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
        
        Controller controller = controlManager.GetComponent<Controller>();

        controller.Init(seed, playMode, prevMatchResult);
        //when controller is initiated it creates all the gameObjects it'll ever need, including map and player. It also creates the map
        return controller;
    }

    /// <summary>
    /// Order matters here: rngesus and roomSize must exist before CreateMap, canvasManager before
    /// the tutorial coroutine, and roomSize before radiusOfNoSpawn.
    /// </summary>
    void Init(int seed, PlayMode playMode, MatchResult prevMatchResult) //seed usually comes from baseScreen
    {
        name = "GameManager";
        this.seed = seed;
        this.playMode = playMode;
        // Requires a scene object named "DataManager".
        dataManager = GameObject.Find("DataManager").GetComponent<DataManager>();
        matchResult = new MatchResult(); //new instance of matchResult
        matchResult.playMode = playMode;

        // On a continued run, health carries over through the static Player.KeptGoingHealth, and
        // the previous totals are added into the new result.
        if(prevMatchResult != null)
        {
            keptGoing = true;
            Player.KeptGoingHealth = prevMatchResult.HealthLeft;
            matchResult += prevMatchResult;
        }

        switch (playMode)
        {
            case PlayMode.Story:
                // A continued run moves to the world after the last one finished; for example,
                // lastTemple 2 selects world 3. A new run starts at world 1.
                currentWorld = keptGoing ? World.WorldSelector(prevMatchResult.lastTemple+1) : World.WorldSelector(1);
                difficulty = DifficultyLevel.Hard;
                break;
            case PlayMode.Tutorial:
                dataManager.BossItemSlot1 = BossItem.Nothing;
                dataManager.BossItemSlot2 = BossItem.Nothing;
                dataManager.weaponTypeToUse = WeaponType.Revolver;
                currentWorld = World.WorldSelector(-3);
                // These flags are static and outlive earlier controllers, so the tutorial resets
                // them before its coroutine waits on them.
                FirstLiftHasBeenInstantiated = LastLiftHasBeenInstantiated = false;
                difficulty = DifficultyLevel.Easy;
                dataManager.healthpacksToUse = 5;
                break;
            case PlayMode.Practice:
                currentWorld = null;
                difficulty = dataManager.difficultyLevel;
                break;
            default:
                // Any new PlayMode value needs a case here or Init throws.
                throw new System.Exception("PlayMode not dealt with in Init/Controller");
        }

        // The same seed gives the same sequence of random draws.
        rngesus = new System.Random(seed);

        dataManager.rngesus = rngesus;

        // currentWorld is null in Practice, so the size comes from settings.
        roomSize = shouldUseWorld ? currentWorld.RoomSize : dataManager.settings.roomSize;

        GameObject map = new GameObject("Map");
        GameObject plane = Instantiate(Resources.Load("Prefabs/Plane", typeof(GameObject)), new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
        plane.transform.name = "Plane";
        plane.transform.parent = map.transform;
        
        // The map is generated before the player exists; the player then appears at the origin at
        // height 1.
        CreateMap();
        GameObject target = Instantiate(Resources.Load("Prefabs/Player", typeof(GameObject)), new Vector3(0, 1f, 0), Quaternion.identity) as GameObject;
        target.name = "Player"; 
        player = target.GetComponent<Player>();
        canvasManager = GameObject.Find("Canvases").GetComponent<CanvasManager>();
        lootDropper = new LootDropper(this);
        inputManager = new InputManager(player);
        enemyController = new EnemyController(this);

        musicManager = new MusicManager(this);

        // For example, roomSize 10 and difficulty value 2 give 10 - 1 - 4 = 5; with difficulty
        // value 0 the result is 9, which is still below roomSize and stored as given.
        radiusOfNoSpawn = roomSize - 1 - (int)difficulty * 2;

        timeAtStart = Time.time;

        if (playMode == PlayMode.Tutorial)
        {
            tutorialInputManager = new TutorialInputManager();
            // Started last, so the panels, player and input managers it uses already exist.
            StartCoroutine(TutorialCoroutine());
        }
        hasStarted = true;
    }
    /// <summary>
    /// Input is ignored while Time.timeScale is 0, which is how tutorial panels block play.
    /// </summary>
    private void Update()
    {
        if (!hasStarted)
            return;
        if (!IsPaused())
        {
            inputManager.Manage();
        }
    }

    public void CreateMap()
    {
        // The Practice formula is ((difficulty + 2 * (level + 1)) * 3) plus 0 to 2. For example,
        // difficulty 1 on level 0 gives 9 + Next(3), which is 9 to 11 rooms, and level 1 gives 15
        // to 17.
        numberOfRooms = shouldUseWorld ? currentWorld.roomsPerLevel[buildingLevel] : ((int)difficulty + 2 * (buildingLevel+1)) * 3 + rngesus.Next(3);
        // Old rooms are cleared before generating, so the rooms list holds only the new level.
        DeleteMap();
        rooms = MapGenerator.GenerateMap(numberOfRooms, seed, this, roomSize);
    }


    /// <summary>
    /// Finds rooms by the "Room" tag; Unity's Destroy takes effect at the end of the frame, so the
    /// old objects stay in the scene for the rest of the current frame.
    /// </summary>
    public void DeleteMap() //destroys all rooms, should be called everytime new map is made, or when map is destroyed
    {
        GameObject[] allRooms = GameObject.FindGameObjectsWithTag("Room");
        foreach (GameObject obj in allRooms)
        {
            Destroy(obj);
        }
        rooms.Clear();
    }


    /// <summary>
    /// Random.Next excludes its upper bound, so each offset is an integer from -(roomSize-1) to
    /// roomSize-2; for example, roomSize 10 gives -9 to 8.
    /// </summary>
    public Vector3 GetRandomPositionOnRoom()
    {
        Vector3 center = rooms[currentRoom].center;
        float randX = center.x + rngesus.Next(-(roomSize-1), roomSize - 1);
        float randZ = center.z + rngesus.Next(-(roomSize-1), roomSize - 1);


        Vector3 newPos = new Vector3(randX, 1.08f, randZ); // 1.08 is the height of enemies/loot/player
        return newPos;
    }

    /// <summary>
    /// If the random point is within radiusOfNoSpawn of the player, it tries three fixes in turn:
    /// push it out along the line from the player, flip it to the far side, or step sideways. If
    /// none lands in the room, the close point is returned as is. Distance is measured in 3D, so
    /// the height difference counts too.
    /// </summary>
    public Vector3 GetPositionAwayFromPlayer()
    {
        Vector3 newPos = GetRandomPositionOnRoom();
        float distance = Vector3.Distance(newPos, player.transform.position);
        if (Mathf.Abs(distance) < radiusOfNoSpawn)
        {
            Vector3 directionToMove = (Vector3.Normalize(newPos - player.transform.position));
            // Normalize yields a zero vector when the point sits on the player, so a fixed +x
            // direction is used instead.
            if(directionToMove.magnitude == 0)
            {
                directionToMove = new Vector3(1, 0, 0);
            }
            // For example, radius 5 and distance 2: adding 3 along the direction puts the point 5
            // from the player. Subtracting 7 puts it 5 from the player on the opposite side.
            Vector3 movementAmount1 = directionToMove * (radiusOfNoSpawn - distance);
            Vector3 movementAmount2 = directionToMove * (radiusOfNoSpawn + distance);
            if (CheckIfPositionIsInRoom(newPos + movementAmount1))
            {
                newPos = newPos + movementAmount1;
            }
            else if (CheckIfPositionIsInRoom(newPos - movementAmount2))
            {
                newPos = newPos - movementAmount2;
            }
            else //This finds the tangent of directionToMove and moves the player along that if previous attempts are not valid
            {
                // Crossing with up gives a horizontal perpendicular; stepping a full radius
                // sideways from the close point puts it at least the radius away from the player.
                Vector3 tangent = Vector3.Cross(directionToMove, Vector3.up); 
                if (CheckIfPositionIsInRoom(newPos - tangent * radiusOfNoSpawn))
                {
                    newPos = newPos - tangent * radiusOfNoSpawn;
                }
                else if (CheckIfPositionIsInRoom(newPos + tangent * radiusOfNoSpawn))
                {
                    newPos = newPos + tangent * radiusOfNoSpawn;
                }
            }
        }
        return newPos;
    }

    /// <summary>
    /// Only x and z are tested, with strict bounds of center ± (roomSize - 0.5); for example,
    /// center x 0 and roomSize 10 accept x strictly between -9.5 and 9.5. roomNum must be a valid
    /// index into rooms.
    /// </summary>
    public bool CheckIfPositionIsInRoom(int roomNum, Vector3 pos)
    {
        if (pos.x > rooms[roomNum].center.x - (roomSize - 0.5f) && pos.x < rooms[roomNum].center.x + (roomSize - 0.5f) && pos.z > rooms[roomNum].center.z - (roomSize - 0.5f) && pos.z < rooms[roomNum].center.z + (roomSize - 0.5f))
        {
            return true;
        }
        return false;
    }

    public bool CheckIfPositionIsInRoom(Vector3 pos)
    {
        return CheckIfPositionIsInRoom(currentRoom, pos);
    }

    //** Doors and Rooms and Levels STARTS **//
    private DoorScript GetNextDoor() //finds the door leading to next room
    {
        // Scans every DoorScript in the scene and returns the first whose roomAfterDoor is
        // currentRoom + 1, or null if there is none.
        DoorScript[] allDoors = FindObjectsOfType<DoorScript>();
        foreach(DoorScript door in allDoors)
        {
            if(door.roomAfterDoor == currentRoom+1)
            {
                return door;
            }
        }
        return null;
    }


    /// <summary>
    /// Leftover packs from the previous room are destroyed first. Entering room index numberOfRooms
    /// ends the level: a boss on the final Story level, a lift otherwise. roomsCompleted counts
    /// every entry, including the last one.
    /// </summary>
    public void EnterRoom(int roomEntered) //currentRoom is set here
    {
        GameObject[] packs = GameObject.FindGameObjectsWithTag("Pack");
        foreach(GameObject pack in packs)
        {
            Destroy(pack);
        }
        currentRoom = roomEntered;
        if(roomEntered == numberOfRooms)
        {
            // For example, with 3 levels the boss appears only when buildingLevel is 2.
            if (playMode == PlayMode.Story && buildingLevel == currentWorld.Levels-1)
            {
                enemyController.SpawnBoss(currentWorld.BossToSpawn);
                musicManager.SwitchToBossMusic();
            }
            else
            {
                InstantiateLift();
            }
        }
        else
        {
            enemyController.CreateSpawner();
            musicManager.SwitchToEnemiesSong();
        }
        UpdateGameCanvas();
        matchResult.roomsCompleted++;
    }

    public void FinishRoom()
    {
        // Opens the door whose roomAfterDoor is the next index, then removes the spawner and
        // switches to the calm music.
        GetNextDoor().Open();
        enemyController.DestroySpawner();
        UpdateGameCanvas();
        musicManager.SwitchToNoEnemiesSong();
    }

    /// <summary>
    /// Static, so the values outlive a single controller; only Init in Tutorial mode resets them.
    /// </summary>
    static bool FirstLiftHasBeenInstantiated { get; set; }
    static bool LastLiftHasBeenInstantiated { get; set; }

    /// <summary>
    /// In Practice currentWorld is null, so the comparison is false and LastLiftHasBeenInstantiated
    /// is not set.
    /// </summary>
    public void InstantiateLift() //should be run before new map is generated
    {
        FirstLiftHasBeenInstantiated = true;
        if(buildingLevel == currentWorld?.Levels-1)
        {
            LastLiftHasBeenInstantiated = true;
        }
        
        Vector3 v3 = new Vector3(rooms[currentRoom].center.x, 1f, rooms[currentRoom].center.z);
        GameObject target = Instantiate(Resources.Load("Prefabs/Lift", typeof(GameObject)), v3, Quaternion.identity) as GameObject;
        // DestroyAllObjects later looks the lift up by this exact name.
        target.name = "Lift";
    }
    /// <summary>
    /// Story and Tutorial move to the next level until the last one, then end the match. Practice
    /// keeps generating new levels with no end.
    /// </summary>
    public void FinishLevel() //runs when lift is being entered
    {
        switch (playMode)
        {
            case PlayMode.Story:
                if (buildingLevel < currentWorld.Levels - 1) //match result is registered inside this conditional because if it isnt, enemies killed before player took new lift would be registered to the next level
                {
                    NextLevel();
                }
                else
                {
                    // Captures the same end-of-match fields as PlayerDeath before choosing the
                    // continue or completion screen.
                    matchResult.time = Time.time - timeAtStart;
                    matchResult.lastBuildingLevel = buildingLevel;
                    matchResult.lastRoomNumber = currentRoom;
                    matchResult.lastTemple = currentWorld.WorldNumber;
                    if(player.weapon is Gun)
                    {
                        matchResult.AmmoLeft = (player.weapon as Gun).AmmoLeft;
                    }
                    matchResult.healthpacksLeft = player.HealthpackNumber;
                    matchResult.HealthLeft = player.Health;
                    // For example, with NumOfWorlds 3, worlds 1 and 2 offer to keep going and
                    // world 3 shows game completed.
                    if (currentWorld.WorldNumber < World.NumOfWorlds)
                    {
                        canvasManager.SwitchToKeepGoing(matchResult);
                    }
                    else if (currentWorld.WorldNumber == World.NumOfWorlds)
                    {
                        canvasManager.SwitchToGameCompleted(matchResult);
                    }
                    else
                    {
                        throw new System.Exception("World number is bigger than NumOfWorlds. Increase NumOfWorlds if you forgot");
                    }
                    LiteralDoom();
                    
                }
                break;
            case PlayMode.Tutorial:
                if (buildingLevel < currentWorld.Levels - 1) //match result is registered inside this conditional because if it isnt, enemies killed before player took new lift would be registered to the next level
                {
                    NextLevel();
                }
                else
                {
                    PlayerWin();
                }
                break;
            case PlayMode.Practice:
                NextLevel();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Resets the room index, moves the player back to the origin and regenerates the map with a
    /// new seed. The guard only applies when a world exists; Practice never trips it.
    /// </summary>
    void NextLevel()
    {
        buildingLevel++;
        currentRoom = 0;
        if(buildingLevel == currentWorld?.Levels)
        {
            throw new System.Exception("You royally fucked up somewhere. BuildingLevel should always be lower than world.Levels");
        }
        player.gameObject.transform.position = new Vector3(0, 1f, 0);
        // Next(20) returns 0 to 19, so the seed grows by 1 to 20, drawn from rngesus so the
        // sequence of level seeds follows from the starting seed.
        seed = seed + rngesus.Next(20) + 1; //so the next level gets a different seed
        CreateMap();
    }

    [ContextMenu("Lose")]
    public void PlayerDeath()
    {
        matchResult.time = Time.time - timeAtStart;
        matchResult.lastBuildingLevel = buildingLevel;
        matchResult.lastRoomNumber = currentRoom;
        if(playMode == PlayMode.Story)
        {
            matchResult.lastTemple = currentWorld.WorldNumber;
        }
        if (player.weapon is Gun)
        {
            matchResult.AmmoLeft = (player.weapon as Gun).AmmoLeft;
        }
        matchResult.healthpacksLeft = player.HealthpackNumber;
        matchResult.HealthLeft = player.Health;
        canvasManager.LoseGame(matchResult, player.weapon.weaponType);
        LiteralDoom();
    }

    [ContextMenu("Win")]
    public void PlayerWin()
    {
        matchResult.time = Time.time - timeAtStart;
        matchResult.lastBuildingLevel = buildingLevel;
        matchResult.lastRoomNumber = currentRoom;
        if (playMode == PlayMode.Story)
        {
            matchResult.lastTemple = currentWorld.WorldNumber;
        }
        if (player.weapon is Gun)
        {
            matchResult.AmmoLeft = (player.weapon as Gun).AmmoLeft;
        }
        matchResult.healthpacksLeft = player.HealthpackNumber;
        matchResult.HealthLeft = player.Health;
        canvasManager.WinGame(matchResult);
        LiteralDoom();
    }

    /// <summary>
    /// Same result capture as PlayerDeath but shows the Ixtab-specific lose screen.
    /// </summary>
    public void IxtabsDeath()
    {
        matchResult.time = Time.time - timeAtStart;
        matchResult.lastBuildingLevel = buildingLevel;
        matchResult.lastRoomNumber = currentRoom;
        if (playMode == PlayMode.Story)
        {
            matchResult.lastTemple = currentWorld.WorldNumber;
        }
        if (player.weapon is Gun)
        {
            matchResult.AmmoLeft = (player.weapon as Gun).AmmoLeft;
        }
        matchResult.healthpacksLeft = player.HealthpackNumber;
        matchResult.HealthLeft = player.Health;
        canvasManager.IxtabsLoseGame(matchResult);
        LiteralDoom();
    }

    void DestroyAllObjects()
    {
        // Objects are found by name or tag, so anything spawned without the matching name or tag
        // is left in the scene.
        GameObject plane = GameObject.Find("Plane");
        GameObject map = GameObject.Find("Map");
        GameObject[] rooms = GameObject.FindGameObjectsWithTag("Room");
        GameObject[] packs = GameObject.FindGameObjectsWithTag("Pack");
        GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");

        if(player != null)
        {
            Destroy(player.gameObject);
        }
        Destroy(plane);
        Destroy(map);
        foreach(GameObject room in rooms)
        {
            Destroy(room);
        }
        foreach (GameObject pack in packs)
        {
            Destroy(pack);
        }
        foreach (GameObject enemy in enemies)
        {
            Destroy(enemy);
        }
        GameObject lift = GameObject.Find("Lift");
        if(lift != null)
        {
            Destroy(lift);
        }
    }


    /// <summary>
    /// Ends the session: destroying the controller's GameObject also stops its coroutines,
    /// including any tutorial routines.
    /// </summary>
    public void LiteralDoom() //destroys self and all objects
    {

        DestroyAllObjects();
        Destroy(this.gameObject);
    }

    #region Tutorials

    IEnumerator MoveArrowLeft()
    {
        yield return null;
    }


    /// <summary>
    /// Runs the tutorial as a linear script and starts three side routines that react to events in
    /// parallel. WaitForSeconds uses scaled time and only counts while unpaused. All routines share
    /// Time.timeScale, so whichever calls UnPauseGame resumes play for all of them.
    /// </summary>
    IEnumerator TutorialCoroutine()
    {
        UITutorialPanel tutorialPanel = canvasManager.LoadTutorialPanels();

        TutorialHitWallCoroutine = StartCoroutine(TutorialHitWallRoutine(tutorialPanel));
        TutorialFirstDamageCoroutine = StartCoroutine(TutorialFirstDamageRoutine(tutorialPanel));
        TutorialPickUpLootCoroutine = StartCoroutine(TutorialPickUpLootRoutine(tutorialPanel));

        PauseGame();

        //standup
        tutorialPanel.ShowPanel(TutorialPanels.standup);
        yield return new WaitUntil(tutorialInputManager.HasPressed);
        tutorialPanel.TurnPanelsOff();

        UnPauseGame();

        yield return new WaitForSeconds(1);
        PauseGame();

        //movement + shooting
        tutorialPanel.ShowPanel(TutorialPanels.walkSplitscreen);
        yield return new WaitUntil(tutorialInputManager.HasPressed);
        yield return null;
        tutorialPanel.ShowPanel(TutorialPanels.shootSplitscreen);
        yield return new WaitUntil(tutorialInputManager.HasPressed);
        tutorialPanel.ShowPanel(TutorialPanels.reloadSplitscreen);

        // The reload panel advances on a left swipe and the potion panel on a right swipe instead
        // of a press.
        yield return new WaitUntil(tutorialInputManager.SwipeLeft);
        tutorialPanel.ShowPanel(TutorialPanels.potionSplitscreen);

        yield return new WaitUntil(tutorialInputManager.SwipeRight);
        tutorialPanel.TurnPanelsOff();
        UnPauseGame();

        yield return new WaitForSeconds(1);
        PauseGame();
        //door + enemies
        tutorialPanel.ShowPanel(TutorialPanels.Door);
        yield return new WaitUntil(tutorialInputManager.HasPressed);
        tutorialPanel.TurnPanelsOff();
        UnPauseGame();

        // Waits until the player has gone through the first door.
        yield return new WaitUntil(() => currentRoom > 0);
        PauseGame();

        tutorialPanel.ShowPanel(TutorialPanels.Enemies);
        yield return new WaitUntil(tutorialInputManager.HasPressed);
        tutorialPanel.TurnPanelsOff();
        UnPauseGame();

        //loot + bossitemgatheringthing

        yield return new WaitUntil(() => matchResult.enemiesKilled > 0);
        // Reached after the first kill counted in matchResult.
        PauseGame();
        tutorialPanel.ShowPanel(TutorialPanels.Loot);
        yield return new WaitUntil(tutorialInputManager.HasPressed);
        tutorialPanel.TurnPanelsOff();
        UnPauseGame();

        // Set by InstantiateLift; the final flag is set by a lift on the world's last level.
        yield return new WaitUntil(() => FirstLiftHasBeenInstantiated);
        PauseGame();
        tutorialPanel.ShowPanel(TutorialPanels.BeforeLiftDoor);
        yield return new WaitUntil(tutorialInputManager.HasPressed);
        tutorialPanel.TurnPanelsOff();
        UnPauseGame();

        yield return new WaitUntil(() => LastLiftHasBeenInstantiated);
        PauseGame();
        tutorialPanel.ShowPanel(TutorialPanels.TutorialFinished1);
        yield return new WaitUntil(tutorialInputManager.HasPressed);
        tutorialPanel.TurnPanelsOff();
        tutorialPanel.ShowPanel(TutorialPanels.TutorialFinished2);
        yield return new WaitUntil(tutorialInputManager.HasPressed);
        tutorialPanel.TurnPanelsOff();
        tutorialPanel.ShowPanel(TutorialPanels.TutorialFinished3);
        yield return new WaitUntil(tutorialInputManager.HasPressed);
        tutorialPanel.TurnPanelsOff();

        UnPauseGame();

        Destroy(tutorialPanel.gameObject);
        // Marks the tutorial as played in settings once every panel is done.
        dataManager.settings.HasPlayedTutorial = true;
    }

    //OK there are three types of messages
    //The ones that talk to you directly (wherein you press a button)
    //The short popup messages which pop out when (for example) you try to reload a full gun, fail to heal, etc.
    //The ones that slowly turn up when you haven't done something in a long time. they could also stay until you do it.

    IEnumerator TutorialHitWallRoutine(UITutorialPanel tutPanel)
    {
        // Waits on a static flag that WallScript exposes.
        yield return new WaitUntil(() => WallScript.PlayerHasTouchedWall);
        PauseGame();
        
        tutPanel.ShowPanel(TutorialPanels.HitWall);
        yield return new WaitUntil(tutorialInputManager.HasPressed);
        tutPanel.TurnPanelsOff();

        UnPauseGame();
        for(int i = 0; i<10; i++) //after the panel, a short message is shown each time you walk into a wall, up to 10 times
        {
            tutPanel.ShowSmolMessage("You are hitting a wall");
            // Scaled time, so the one-second gap only passes while the game is unpaused.
            yield return new WaitForSeconds(1);
            yield return new WaitUntil(() => WallScript.PlayerHasTouchedWall);
        }
    }

    IEnumerator TutorialFirstDamageRoutine(UITutorialPanel tutPanel)
    {
        // Shows the health-pack reminder once, after the first hit on the player.
        yield return new WaitUntil(() => player.HasBeenDamaged);
        PauseGame();
        
        tutPanel.ShowPanel(TutorialPanels.RememberToUseHP);
        yield return new WaitUntil(tutorialInputManager.HasPressed);
        tutPanel.TurnPanelsOff();

        UnPauseGame();
    }

    IEnumerator TutorialPickUpLootRoutine(UITutorialPanel tutPanel)
    {
        // Shows the loot-sounds panel once, after the first pickup.
        yield return new WaitUntil(() => Player.PlayerHasPickedUpLoot);
        PauseGame();

        tutPanel.ShowPanel(TutorialPanels.LootSounds);
        yield return new WaitUntil(tutorialInputManager.HasPressed);
        tutPanel.TurnPanelsOff();

        UnPauseGame();
    }

    #endregion

    #region Debug
    /// <summary>
    /// Counts seconds in a local variable forever and nothing reads it.
    /// </summary>
    IEnumerator EverySecond()
    {
        int timer = 0;
        while (true)
        {
            yield return new WaitForSeconds(1);
            timer++;
        }
    }

    bool IsPaused()
    {
        // Compares exactly with 0, the value PauseGame sets.
        return Time.timeScale == 0;
    }

    void PauseGame()
    {
        Time.timeScale = 0;
    }

    void UnPauseGame()
    {
        Time.timeScale = 1;
    }
    #endregion

    #region endGame calculations stuffs

    /// <summary>
    /// Plays the death sound, counts the kill by type, awards score and XP, removes the enemy from
    /// the spawner and drops loot at its position. Any EnemyType without a case here throws.
    /// </summary>
    public void KillEnemy(GameObject deadEnemy)
    {

        Enemy deadEnemyScript = deadEnemy.GetComponent<Enemy>();
        EnemyType deadEnemyType = deadEnemyScript.enemyType;
        bool rareEnemy = deadEnemyScript.RareEnemy;

        Vector3 deadPos = deadEnemy.transform.position;

        GameObject deathAudio = Instantiate(Resources.Load("Prefabs/EnemyDeathSound"), deadPos, Quaternion.identity) as GameObject;
        deathAudio.GetComponent<EnemyDeathSoundScript>().Init(deadEnemyType, dataManager);

        switch (deadEnemyType)
        {
            case EnemyType.Corpse:
                matchResult.corpsesKilled++;
                break;
            case EnemyType.Spider:
                matchResult.spidersKilled++;
                break;
            case EnemyType.Vampire:
                matchResult.vampiresKilled++;
                break;
            case EnemyType.Skeleton:
                matchResult.skeletonsKilled++;
                break;
            case EnemyType.Necromancer:
                matchResult.necromancersKilled++;
                break;
            case EnemyType.StoneGolem:
                matchResult.stoneGolemsKilled++;
                break;
            case EnemyType.Imp:
                matchResult.impsKilled++;
                break;
            default:
                throw new System.Exception("EnemyType type not dealt with on KillEnemy/Controller");
        }
        matchResult.enemiesKilled++;
        UpdateGameCanvas();
        // Integer division rewards fewer hits; for example, ScoreValue 100 and 3 hits give 33
        // before the weapon multiplier, and a timesHit of 0 would throw DivideByZeroException.
        int pointsGained = deadEnemyScript.ScoreValue()/deadEnemyScript.timesHit;
        GainScorePoints(pointsGained);
        GainXP(deadEnemyScript.XPValue());
        // The spawner may already be gone (FinishRoom destroys it), so this is checked first.
        if(enemyController.enemySpawner != null)
        {
            enemyController.enemySpawner.RemoveEnemyFromList(deadEnemy);
        }
        Destroy(deadEnemy);

        // In the tutorial, the first kill passes true as the third argument of DropLoot; every
        // other kill passes false.
        if (playMode == PlayMode.Tutorial && matchResult.enemiesKilled == 1)
        {
            lootDropper.DropLoot(deadPos, rareEnemy, true);
        }
        else
        {
            lootDropper.DropLoot(deadPos, rareEnemy, false);
        }
    }

    /// <summary>
    /// Boss types without a case still count toward bossesKilled. The boss item drops, then a lift
    /// spawns, which in Story is the lift FinishLevel uses to end the match.
    /// </summary>
    public void KillBoss(GameObject deadBoss)
    {
        Enemy deadBossScript = deadBoss.GetComponent<Enemy>();
        BossType deadBossType = deadBossScript.bossType;

        Vector3 deadPos = deadBoss.transform.position;

        GameObject deathAudio = Instantiate(Resources.Load("Prefabs/EnemyDeathSound"), deadPos, Quaternion.identity) as GameObject; 
        deathAudio.GetComponent<EnemyDeathSoundScript>().Init(deadBossType, dataManager);

        switch (deadBossType)
        {
            case BossType.Cerberus:
                matchResult.cerberusKilled++;
                break;
            case BossType.Basilisk:
                matchResult.basiliskKilled++;
                break;
            default:
                break;
        }
        matchResult.bossesKilled++;
        UpdateGameCanvas();
        int pointsGained = deadBossScript.ScoreValue() / deadBossScript.timesHit;
        GainScorePoints(pointsGained);
        GainXP(deadBossScript.XPValue());
        enemyController.BossDied();
        Destroy(deadBoss);

        lootDropper.DropBossItem(deadBossType);

        InstantiateLift();
    }


    public void GainXP(int xp)
    {
        // Practice gets a tenth, truncated; for example, 25 XP becomes 2.
        int r = shouldUseWorld ? xp : xp / 10;
        matchResult.xpGained += r;
    }

    public void GainCoins(bool rareEnemy)
    {
        int baseRoll = shouldUseWorld ? 100 : 10;

        // Rare enemies give the full base of 100 (Story/Tutorial) or 10 (Practice). Others get
        // base times a value in [0,1), truncated, so from 0 to base - 1.
        int coins = rareEnemy ? baseRoll : (int)(baseRoll * rngesus.NextDouble());
        matchResult.coinsCollected += coins;
        UpdateGameCanvas();
    }

    public void GainKCoins()
    {
        // Adds a flat 1000 coins.
        matchResult.coinsCollected += 1000;
        UpdateGameCanvas();
    }

    public void GainScorePoints(int points)
    {
        float multiplier = 1;
        // Score depends on the weapon held at the kill; any WeaponType without a case throws.
        switch (player.weapon.weaponType)
        {
            case WeaponType.Revolver:
                multiplier = 1f;
                break;
            case WeaponType.Shotgun:
                multiplier = 1f;
                break;
            case WeaponType.Bow:
                multiplier = 2;
                break;
            case WeaponType.Sword:
                multiplier = 3;
                break;
            case WeaponType.Spear:
                multiplier = 3;
                break;
            case WeaponType.Slingshot:
                multiplier = 2;
                break;
            case WeaponType.Machinegun:
                multiplier = 1.5f;
                break;
            default:
                throw new System.Exception("WeaponType not dealt with in GainScorePoints/Controller");
        }
        // The product is truncated; for example, 33 points with Machinegun gives 49.
        matchResult.scorePoints += (int)(points * multiplier);
    }

    #endregion

    public void UpdateGameCanvas()
    {
        canvasManager.UpdateGameText();
    }

    #region debug

    [ContextMenu("Revoke all enemy tokens")]
    public void RevokeAllEnemyAttackTokens()
    {
        // Inspector-only helper that forwards to EnemyController's debug method.
        enemyController.DEBUG_RevokeAllTokens();
    }
    #endregion
}
