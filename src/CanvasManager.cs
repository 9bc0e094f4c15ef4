/*
 * Owns every UI canvas of the game: each one is instantiated from a Resources prefab under this
 * object the first time it is needed, tracked by a loaded flag, and shown by turning all the
 * others off. ChangeCanvas is the single entry point for screen changes. It runs the exit step of
 * the previous screen (mostly saving through DataManager), loads or reuses the target, and records
 * it in currentCanvas. When the stored blind-mode setting is on at Init, every request is
 * redirected to BlindChangeCanvas, which keeps the single BlindCanvas visible and swaps its spoken
 * option list for lambdas that call back into the same method. Play creates the game Controller,
 * and the end-of-match coroutines fill a result canvas, lay it out a few frames later and save the
 * score. Init must run first, because every path reads dataManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using System;
using TMPro;
using TextSpeech;
using UnityEngine.SceneManagement;
using BlindCanvasElement = Classes.BlindCanvasElement;

/// <summary>
/// There is no Awake or Start here; all setup happens in the public Init, and the per-frame methods
/// only act once Play has created a controller.
/// </summary>
public class CanvasManager : MonoBehaviour
{
    /// <summary>
    /// Set to this object's own transform in Init and used as the parent of every canvas prefab
    /// instantiated below.
    /// </summary>
    Transform canvasesObject;

    /// <summary>
    /// Each canvas field stays null until its Load method instantiates the prefab. The two Destroy
    /// methods set several of them back to null so that a later load builds a fresh copy.
    /// </summary>
    GameObject welcomeCanvas;
    GameObject menuCanvas;
    GameObject gameCanvas;
    GameObject loseScreenCanvas;
    GameObject winScreenCanvas;
    GameObject creditsCanvas;
    GameObject scoreboardCanvas;
    GameObject settingsCanvas;
    GameObject storeCanvas;
    GameObject codexCanvas;
    GameObject keepGoingCanvas;
    GameObject playSelectCanvas;
    GameObject blindCanvas;
    GameObject gameCompletedCanvas;

    /// <summary>
    /// This is the BlindCanvas component on blindCanvas; every BlindChangeCanvas branch that builds
    /// a menu hands it the new option list.
    /// </summary>
    BlindCanvas blindCanvasManager;

    /// <summary>
    /// These HUD texts are looked up by child name in LoadGameCanvas. Of them, this class writes
    /// only the weapon, health, healthpack and time texts.
    /// </summary>
    TextMeshProUGUI game_buildingAndRoomText;
    TextMeshProUGUI game_weaponText;
    TextMeshProUGUI game_enemiesText;
    TextMeshProUGUI game_healthText;
    TextMeshProUGUI game_healthpackText;
    TextMeshProUGUI game_scoreText;
    TextMeshProUGUI game_timeText;

    /// <summary>
    /// Each result canvas (lose, win, keep going, game completed) keeps the same four references:
    /// the scroll content, its RectTransform that is resized after layout, the match result text,
    /// and the SpoilsOfWar panel.
    /// </summary>
    Transform lose_svContent;
    RectTransform lose_svContentRect;
    TextMeshProUGUI lose_resultText;
    UISpoilsOfWar lose_SpoilsOfWar;

    Transform win_svContent;
    RectTransform win_svContentRect;
    TextMeshProUGUI win_resultText;
    UISpoilsOfWar win_SpoilsOfWar;

    Transform keepGoing_svContent;
    RectTransform keepGoing_svContentRect;
    TextMeshProUGUI keepGoing_resultText;
    UISpoilsOfWar keepGoing_SpoilsOfWar;

    Transform gameCompleted_svContent;
    RectTransform gameCompleted_svContentRect;
    TextMeshProUGUI gameCompleted_resultText;
    UISpoilsOfWar gameCompleted_SpoilsOfWar;

    /// <summary>
    /// The text component sits on the scoreboard scroll content, and UpdateScoreboardText rewrites
    /// it on every scoreboard load.
    /// </summary>
    TextMeshProUGUI sb_scoreboardText;

    /// <summary>
    /// Lives inside the settings canvas. It is refreshed on that canvas's first load and on each
    /// LanguageChangedEvent while the handler is subscribed.
    /// </summary>
    TextMeshProUGUI versionText;

    /// <summary>
    /// Practice and story selection panels on the play-select canvas. Both are hidden on every
    /// play-select load and in Play, and they are shown by LoadPracticeSelectPanel and
    /// LoadPlaySelectPanel; only the practice panel has a difficulty dropdown.
    /// </summary>
    GameObject practiceSelectStuffPanel;
    UIBossItemSelect practiceSelect_bossItemSelect;
    UIHealthPackSelect practiceSelect_healthpack;
    UIGunDropdown practiceSelect_gundropdown;
    UIDifficultyDropdown practiceSelect_difficultydropdown;

    GameObject playSelectStuffPanel;
    UIBossItemSelect playSelect_bossItemSelect;
    UIHealthPackSelect playSelect_healthpack;
    UIGunDropdown playSelect_gundropdown;

    /// <summary>
    /// Level-up popup, parented to the welcome canvas and created lazily by ShowLevelUpPanel.
    /// </summary>
    GameObject levelUpPanel;
    TextMeshProUGUI lvlup_prevlvlText;
    TextMeshProUGUI lvlup_newlvlText;

    /// <summary>
    /// Found by name when the store canvas first loads. LoadStoreCodexPanel shows it, and it is
    /// hidden whenever ChangeCanvas leaves the store.
    /// </summary>
    GameObject storeCodexPanel;
    UIStoreCodexPanel storeCodexPanelScript;

    UILanguageSelect languageSelect;

    /// <summary>
    /// Set by Play and never cleared in this class. Once it is non-null, Update refreshes the time
    /// text every frame and Escape calls LiteralDoom on it.
    /// </summary>
    Controller controller;
    Player player;
    /// <summary>
    /// The shared DataManager passed to Init. It is forwarded to the store, the codex and the
    /// selection widgets, and every save in this class goes through it.
    /// </summary>
    public DataManager dataManager;
    StoreManager storeManager;
    CodexManager codexManager;

    // Sound
    GameObject menuSound;

    /// <summary>
    /// Copied from the stored settings only in Init. Toggling the setting from the blind settings
    /// menu changes the stored value, so the new mode applies the next time Init runs.
    /// </summary>
    public static bool UseBlindMode { get; private set; }
    #region Get Canvases Basically
    /// <summary>
    /// The last screen requested. ChangeCanvas and BlindChangeCanvas read it to run the exit step
    /// of the screen being left; in blind mode it names the logical menu screen, not the visible
    /// canvas.
    /// </summary>
    CanvasEnum currentCanvas;

    /// <summary>
    /// The loaded flags guard instantiation, so each prefab is created at most once while its flag
    /// is true. TurnAllOff also checks them, and the Destroy methods reset them so the next load
    /// re-instantiates.
    /// </summary>
    bool welcomeCanvasIsLoaded;
    bool menuCanvasIsLoaded;
    bool gameCanvasIsLoaded;
    bool loseScreenCanvasIsLoaded;
    bool winScreenCanvasIsLoaded;
    bool creditsCanvasIsLoaded;
    bool sbCanvasIsLoaded;
    bool settingsCanvasIsLoaded;
    bool storeCanvasIsLoaded;
    bool codexCanvasIsLoaded;
    bool keepGoingCanvasIsLoaded;
    bool playSelectCanvasIsLoaded;
    bool blindCanvasIsLoaded;
    bool gameCompletedCanvasIsLoaded;
    #endregion

    /// <summary>
    /// Holds a match result between the keep-going screen and the player's choice. It is set only
    /// at the end of KeepGoingCoroutine and cleared by KeepGoing and Leave.
    /// </summary>
    Scores.MatchResult keepGoingResult;

    /// <summary>
    /// Set once the level-up prefab exists and never reset here, so the same panel is reused for
    /// later level-ups.
    /// </summary>
    bool levelUpPanelIsLoaded;

    /// <summary>
    /// Must be called before any other member. It stores the DataManager, reads the blind-mode
    /// setting once, and shows the first screen; on the blind path no visual canvas other than
    /// BlindCanvas is created here.
    /// </summary>
    public void Init(DataManager dataManager)
    {
        this.dataManager = dataManager;
        this.menuSound = GameObject.Find("MenuSound"); //kinda dumb
        UseBlindMode = dataManager.settings.UseBlindMode;
        canvasesObject = transform;
        if (UseBlindMode) // Going straight into BlindCanvas
        {
            // Text-to-speech is initialised only on the blind path. BlindChangeCanvas and all the
            // blind menu actions use TextToSpeech.instance, so they rely on this call having run.
            TextToSpeech.Init();
            TextToSpeech.instance.StartSpeak("Blind Mode On");
            // UseBlindMode is already true and the target is blindCanvas, so ChangeCanvas skips
            // its redirect. LoadBlindCanvas then instantiates the canvas and builds the welcome
            // option list.
            ChangeCanvas(CanvasEnum.blindCanvas);
        }
        else
        {
            // Welcome, menu and play-select are preloaded hidden, so the welcome exit step in
            // ChangeCanvas finds the play-select dropdown widgets it destroys. Loading play-select
            // also switches the menu sound on.
            LoadWelcomeCanvas(false); // Load welcome screen, don't show
            LoadMenuCanvas(false); // Load menu screen, don't show
            LoadPlaySelectCanvas(false); // Oh yeah, remember to also not show :)
            ChangeCanvas(CanvasEnum.welcome);
        }
        // Forces the debug flag on at every start. Play passes this flag to DebugEnableBackground,
        // so the game canvas background is shown during matches.
        dataManager.settings.debug = true;
    }

    void Update()
    {
        // Because controller is never reset, the time text keeps being recomputed every frame from
        // the first Play onward, on whatever screen is showing.
        if (controller != null)
        {
            // Update Time Text every frame in game
            UpdateTimeText();
        }
    }

    void LateUpdate()
    {
        // See if user wants to quit program from anywhere
        if (Input.GetKey(KeyCode.Escape))
        {
            // Escape is polled with GetKey, which is true on every frame the key is held. The
            // controller teardown and the switch to welcome therefore repeat on each of those
            // frames.
            if (controller != null)
            {
                controller.LiteralDoom();
            }
            // In blind mode ChangeCanvas turns this into BlindChangeCanvas(welcome), so Escape
            // resets the spoken menu as well.
            ChangeCanvas(CanvasEnum.welcome);
        }
    }

    // Makes sure no canvas stays active
    void TurnAllOff()
    {
        // Only canvases whose loaded flag is set are touched. Each one is just deactivated, so its
        // children and the cached references survive until it is shown again.
        if (welcomeCanvasIsLoaded)
        {
            welcomeCanvas?.SetActive(false);
        }
        if (menuCanvasIsLoaded)
        {
            menuCanvas?.SetActive(false);
        }
        if (gameCanvasIsLoaded)
        {
            gameCanvas?.SetActive(false);
        }
        if (loseScreenCanvasIsLoaded)
        {
            loseScreenCanvas?.SetActive(false);
        }
        if (winScreenCanvasIsLoaded)
        {
            winScreenCanvas?.SetActive(false);
        }
        if (creditsCanvasIsLoaded)
        {
            creditsCanvas?.SetActive(false);
        }
        if (sbCanvasIsLoaded)
        {
            scoreboardCanvas?.SetActive(false);
        }
        if (settingsCanvasIsLoaded)
        {
            settingsCanvas?.SetActive(false);
        }
        if (storeCanvasIsLoaded)
        {
            storeCanvas?.SetActive(false);
        }
        if (codexCanvasIsLoaded)
        {
            codexCanvas?.SetActive(false);
        }
        if (keepGoingCanvasIsLoaded)
        {
            keepGoingCanvas?.SetActive(false);
        }
        if (playSelectCanvasIsLoaded)
        {
            playSelectCanvas?.SetActive(false);
        }
        if (blindCanvasIsLoaded)
        {
            blindCanvas?.SetActive(false);
        }
        if (gameCompletedCanvasIsLoaded)
        {
            gameCompletedCanvas?.SetActive(false);
        }
    }

    /// <summary>
    /// The exit step for the old screen runs first, then the target is loaded and shown.
    /// currentCanvas is updated last, so the exit switch still sees the screen being left.
    /// </summary>
    public void ChangeCanvas(CanvasEnum canvasToSwitch)
    {
        // In blind mode every target except blindCanvas becomes a spoken menu change while the
        // visible canvas stays BlindCanvas. That requires blindCanvas to be loaded already, which
        // the blind path of Init guarantees.
        if (UseBlindMode && canvasToSwitch != CanvasEnum.blindCanvas) // Skipping straight into BlindModeResults...
        {
            ActivateCanvas(CanvasEnum.blindCanvas);
            BlindChangeCanvas(canvasToSwitch);
            return;
        }
        // Exit steps run only when the screen actually changes. Re-requesting the current screen
        // skips them and just loads and shows it again.
        if (currentCanvas != canvasToSwitch) // Deal with Current Canvas...
        {
            switch (currentCanvas)
            {
                case CanvasEnum.welcome:
                    // Leaving welcome destroys the open dropdown lists of both selection panels.
                    // The guard checks the welcome flag, but the calls use play-select widgets,
                    // which Init loads together with welcome.
                    if (welcomeCanvasIsLoaded)
                    {
                        playSelect_bossItemSelect.DestroyDropdown();
                        practiceSelect_bossItemSelect.DestroyDropdown();
                        playSelect_gundropdown.DestroyDropdown();
                        practiceSelect_gundropdown.DestroyDropdown();
                        practiceSelect_difficultydropdown.DestroyDropdown();
                    }
                    break;
                // Leaving any result screen, settings or the store saves through DataManager, so
                // whatever changed on those screens is written as soon as the player moves on.
                case CanvasEnum.loseScreen:
                    dataManager.SaveStuff();
                    break;
                case CanvasEnum.winScreen:
                case CanvasEnum.gameCompleted:
                    dataManager.SaveStuff();
                    break;
                case CanvasEnum.settings:
                    // The language dropdown list is destroyed before saving, matching the dropdown
                    // cleanup done when welcome is left.
                    languageSelect.DestroyDropdown();
                    dataManager.SaveStuff();
                    break;
                case CanvasEnum.store:
                    dataManager.SaveStuff();
                    // Leaving the store also hides the store codex popup, so the store never
                    // reopens with it showing.
                    storeCodexPanel.SetActive(false);
                    break;
            }
        }
        // Turn Required Canvas On...
        TurnAllOff();
        // blindStoryPanel and blindPracticePanel have no case here and would reach the default
        // throw; only BlindChangeCanvas handles them.
        switch (canvasToSwitch)
        {
            case CanvasEnum.welcome:
                LoadWelcomeCanvas();
                break;
            case CanvasEnum.menu:
                LoadMenuCanvas();
                break;
            case CanvasEnum.game:
                {
                    // Destroy all canvases besides game and the result screens
                    DestroyCanvasesForGame();
                    LoadLoseScreenCanvas(false);
                    LoadWinScreenCanvas(false);
                    LoadKeepGoingCanvas(false);
                    LoadGameCompletedCanvas(false);

                    // Loaded last, so its ActivateCanvas call leaves only the HUD visible after
                    // the hidden result canvases are created.
                    LoadGameCanvas();
                }
                break;
            case CanvasEnum.loseScreen:
                LoadLoseScreenCanvas();
                break;
            case CanvasEnum.winScreen:
                LoadWinScreenCanvas();
                break;
            case CanvasEnum.credits:
                LoadCreditsCanvas();
                break;
            case CanvasEnum.scoreboard:
                LoadScoreboardCanvas();
                break;
            case CanvasEnum.settings:
                LoadSettingsCanvas();
                break;
            case CanvasEnum.store:
                LoadStoreCanvas();
                break;
            case CanvasEnum.codex:
                LoadCodexCanvas();
                break;
            case CanvasEnum.keepGoing:
                LoadKeepGoingCanvas();
                break;
            case CanvasEnum.playSelect:
                LoadPlaySelectCanvas();
                break;
            case CanvasEnum.blindCanvas:
                LoadBlindCanvas();
                break;
            case CanvasEnum.gameCompleted:
                LoadGameCompletedCanvas();
                break;
            default:
                // Any CanvasEnum value that is passed here needs a case both in this switch and in
                // ActivateCanvas.
                throw new Exception("Canvas type not dealt with in ChangeCanvas/CanvasManager");
        }
        // Assigned after loading, so the Load methods and exit steps above still see the previous
        // screen in currentCanvas.
        currentCanvas = canvasToSwitch;
    }

    /// <summary>
    /// Shows exactly one canvas after hiding the rest. The field for the target must already hold
    /// an instance; asking for a canvas that was never loaded dereferences null.
    /// </summary>
    void ActivateCanvas(CanvasEnum canvasEnum)
    {
        TurnAllOff(); // turn off all canvases
        switch (canvasEnum)
        {
            case CanvasEnum.welcome:
                welcomeCanvas.SetActive(true);
                break;
            case CanvasEnum.menu:
                menuCanvas.SetActive(true);
                break;
            case CanvasEnum.game:
                gameCanvas.SetActive(true);
                break;
            case CanvasEnum.loseScreen:
                loseScreenCanvas.SetActive(true);
                break;
            case CanvasEnum.winScreen:
                winScreenCanvas.SetActive(true);
                break;
            case CanvasEnum.credits:
                creditsCanvas.SetActive(true);
                break;
            case CanvasEnum.scoreboard:
                scoreboardCanvas.SetActive(true);
                break;
            case CanvasEnum.settings:
                settingsCanvas.SetActive(true);
                break;
            case CanvasEnum.store:
                storeCanvas.SetActive(true);
                break;
            case CanvasEnum.codex:
                codexCanvas.SetActive(true);
                break;
            case CanvasEnum.keepGoing:
                keepGoingCanvas.SetActive(true);
                break;
            case CanvasEnum.playSelect:
                playSelectCanvas.SetActive(true);
                break;
            case CanvasEnum.blindCanvas:
                blindCanvas.SetActive(true);
                break;
            case CanvasEnum.gameCompleted:
                gameCompletedCanvas.SetActive(true);
                break;
            default:
                throw new Exception("Canvas type not dealt with in ActivateCanvas/CanvasManager");
        }
    }

    /// <summary>
    /// Destroys every canvas except welcome, menu, game, play-select and blind, then clears the
    /// references and loaded flags so each matching Load method builds a fresh instance later.
    /// Unity's Destroy takes effect at the end of the frame, while the fields are nulled
    /// immediately.
    /// </summary>
    void DestroyCanvasesForWelcome()
    {
        if (winScreenCanvas != null)
        {
            Destroy(winScreenCanvas);
        }
        if (loseScreenCanvas != null)
        {
            Destroy(loseScreenCanvas);
        }
        if (keepGoingCanvas != null)
        {
            Destroy(keepGoingCanvas);
        }
        if (creditsCanvas != null)
        {
            Destroy(creditsCanvas);
        }
        if (scoreboardCanvas != null)
        {
            Destroy(scoreboardCanvas);
        }
        if (settingsCanvas != null)
        {
            Destroy(settingsCanvas);
            // The version-text handler is unhooked together with the settings canvas, because
            // UpdateVersionText writes into versionText, which belongs to that canvas.
            // LoadSettingsCanvas subscribes again the next time it instantiates settings.
            UILanguageSelect.LanguageChangedEvent -= UpdateVersionText;
        }
        if (storeCanvas != null)
        {
            Destroy(storeCanvas);
        }

        if (codexCanvas != null)
        {
            Destroy(codexCanvas);
        }
        if (gameCompletedCanvas != null)
        {
            Destroy(gameCompletedCanvas);
        }

        winScreenCanvas = null;
        loseScreenCanvas = null;
        keepGoingCanvas = null;
        creditsCanvas = null;
        scoreboardCanvas = null;
        settingsCanvas = null;
        storeCanvas = null;
        codexCanvas = null;
        gameCompletedCanvas = null;

        winScreenCanvasIsLoaded = false;
        loseScreenCanvasIsLoaded = false;
        keepGoingCanvasIsLoaded = false;
        creditsCanvasIsLoaded = false;
        sbCanvasIsLoaded = false;
        settingsCanvasIsLoaded = false;
        storeCanvasIsLoaded = false;
        codexCanvasIsLoaded = false;
        gameCompletedCanvasIsLoaded = false;
    }
    /// <summary>
    /// Follows the same pattern as DestroyCanvasesForWelcome, but keeps the result canvases a match
    /// needs and removes only the menu-side screens.
    /// </summary>
    void DestroyCanvasesForGame()
    {
        if (creditsCanvas != null)
        {
            Destroy(creditsCanvas);
        }
        if (scoreboardCanvas != null)
        {
            Destroy(scoreboardCanvas);
        }
        if (settingsCanvas != null)
        {
            Destroy(settingsCanvas);
            UILanguageSelect.LanguageChangedEvent -= UpdateVersionText;
        }
        if (storeCanvas != null)
        {
            Destroy(storeCanvas);
        }
        if (codexCanvas != null)
        {
            Destroy(codexCanvas);
        }

        creditsCanvas = null;
        scoreboardCanvas = null;
        settingsCanvas = null;
        storeCanvas = null;
        codexCanvas = null;

        creditsCanvasIsLoaded = false;
        sbCanvasIsLoaded = false;
        settingsCanvasIsLoaded = false;
        storeCanvasIsLoaded = false;
        codexCanvasIsLoaded = false;
    }

    void LoadWelcomeCanvas(bool activate = true)
    {
        // Every Load method follows this pattern: when the loaded flag is false, instantiate the
        // prefab under canvasesObject, cache its child components and set the flag; then show the
        // canvas only if activate is true.
        if (!welcomeCanvasIsLoaded)
        {
            // Instantiate
            welcomeCanvas = Instantiate(Resources.Load("Prefabs/WelcomeCanvas", typeof(GameObject)), canvasesObject) as GameObject;

            welcomeCanvasIsLoaded = true;
        }
        if (activate)
        {
            // The level-up popup is checked each time welcome is shown, before activation, so a
            // pending level change appears as soon as the player returns to welcome.
            ShowLevelUpPanel();
            ActivateCanvas(CanvasEnum.welcome);
        }
    }
    void LoadMenuCanvas(bool activate = true)
    {
        // The menu canvas caches no children; it only needs instantiating once.
        if (!menuCanvasIsLoaded)
        {
            // Instantiate then set variables

            menuCanvas = Instantiate(Resources.Load("Prefabs/MenuCanvas", typeof(GameObject)), canvasesObject) as GameObject;

            menuCanvasIsLoaded = true;
        }
        if (activate)
        {
            ActivateCanvas(CanvasEnum.menu);
        }
    }
    void LoadGameCanvas(bool activate = true)
    {
        // Get the TextMeshPro things
        if (!gameCanvasIsLoaded)
        {
            // Instantiate then set variables
            gameCanvas = Instantiate(Resources.Load("Prefabs/GameCanvas", typeof(GameObject)), canvasesObject) as GameObject;

            // Load Components
            game_buildingAndRoomText = gameCanvas.transform.Find("BuildingAndRoomText").GetComponent<TextMeshProUGUI>();
            game_weaponText = gameCanvas.transform.Find("WeaponText").GetComponent<TextMeshProUGUI>();
            game_enemiesText = gameCanvas.transform.Find("EnemiesText").GetComponent<TextMeshProUGUI>();
            game_healthText = gameCanvas.transform.Find("HealthText").GetComponent<TextMeshProUGUI>();
            game_healthpackText = gameCanvas.transform.Find("HealthpackText").GetComponent<TextMeshProUGUI>();
            game_scoreText = gameCanvas.transform.Find("ScoreText").GetComponent<TextMeshProUGUI>();
            game_timeText = gameCanvas.transform.Find("TimeText").GetComponent<TextMeshProUGUI>();

            gameCanvasIsLoaded = true;
        }
        if (activate)
        {
            ActivateCanvas(CanvasEnum.game);
        }
    }
    void LoadLoseScreenCanvas(bool activate = true)
    {
        if (!loseScreenCanvasIsLoaded)
        {
            // Instantiate then set variables
            loseScreenCanvas = Instantiate(Resources.Load("Prefabs/LoseCanvas", typeof(GameObject)), canvasesObject) as GameObject;

            // Load Components
            lose_svContent = loseScreenCanvas.transform.Find("Scroll View/Viewport/Content");
            lose_svContentRect = lose_svContent.GetComponent<RectTransform>();
            lose_resultText = lose_svContent.transform.Find("MatchResultText").GetComponent<TextMeshProUGUI>();
            // Gotta load SoW, too
            lose_SpoilsOfWar = lose_svContent.transform.Find("SpoilsOfWar").GetComponent<UISpoilsOfWar>();
            // SpoilsOfWar is initialised only when the canvas is first created. The coroutines
            // later call its update methods on this same instance for every match.
            lose_SpoilsOfWar.Init();

            loseScreenCanvasIsLoaded = true;
        }
        if (activate)
        {
            ActivateCanvas(CanvasEnum.loseScreen);
        }
    }
    void LoadWinScreenCanvas(bool activate = true)
    {
        
        // Same structure as the lose canvas, using the win prefab and the win_ fields.
        if (!winScreenCanvasIsLoaded)
        {
            // Instantiate then set variables
            winScreenCanvas = Instantiate(Resources.Load("Prefabs/WinCanvas", typeof(GameObject)), canvasesObject) as GameObject;

            // Load Components
            win_svContent = winScreenCanvas.transform.Find("Scroll View/Viewport/Content");
            win_svContentRect = win_svContent.GetComponent<RectTransform>();
            win_resultText = win_svContent.transform.Find("MatchResultText").GetComponent<TextMeshProUGUI>();
            // Gotta load SoW, too
            win_SpoilsOfWar = win_svContent.transform.Find("SpoilsOfWar").GetComponent<UISpoilsOfWar>();
            win_SpoilsOfWar.Init();

            winScreenCanvasIsLoaded = true;
        }
        if (activate)
        {
            ActivateCanvas(CanvasEnum.winScreen);
        }
    }
    void LoadCreditsCanvas(bool activate = true)
    {
        if (!creditsCanvasIsLoaded)
        {
            // Instantiate then set variables
            creditsCanvas = Instantiate(Resources.Load("Prefabs/CreditsCanvas", typeof(GameObject)), canvasesObject) as GameObject;

            creditsCanvasIsLoaded = true;
        }
        if (activate)
        {
            ActivateCanvas(CanvasEnum.credits);
        }
    }
    void LoadScoreboardCanvas(bool activate = true)
    {
        // Instantiated once, but the text below is rebuilt on every call.
        if (!sbCanvasIsLoaded)
        {
            // Instantiate, set variables
            scoreboardCanvas = Instantiate(Resources.Load("Prefabs/ScoreboardCanvas", typeof(GameObject)), canvasesObject) as GameObject;

            sb_scoreboardText = scoreboardCanvas.transform.Find("ScrollView/Viewport/Content").GetComponent<TextMeshProUGUI>();

            sbCanvasIsLoaded = true;
        }
        // Rebuilding on every load, not just the first, means the numbers reflect the scores as
        // they stand when the screen opens.
        UpdateScoreboardText();

        if (activate)
        {
            ActivateCanvas(CanvasEnum.scoreboard);
        }
    }
    void LoadSettingsCanvas(bool activate = true)
    {
        if (!settingsCanvasIsLoaded)
        {
            // Instantiate, set variables
            settingsCanvas = Instantiate(Resources.Load("Prefabs/SettingsCanvas", typeof(GameObject)), canvasesObject) as GameObject;

            // LanguageSelect
            languageSelect = settingsCanvas.transform.Find("LanguageSelect").GetComponent<UILanguageSelect>();
            // The language selector is initialised once per settings instance. Its dropdown list
            // is destroyed again whenever ChangeCanvas leaves settings.
            languageSelect.Init();
            // Version Txt
            versionText = settingsCanvas.transform.Find("VersionText").GetComponent<TextMeshProUGUI>();
            UpdateVersionText();
            // Subscribed only when a new settings canvas is created and unsubscribed in both
            // Destroy methods, so each settings instance adds the handler once.
            UILanguageSelect.LanguageChangedEvent += UpdateVersionText;

            settingsCanvasIsLoaded = true;
        }
        if (activate)
        {
            ActivateCanvas(CanvasEnum.settings);
        }
    }

    void LoadStoreCanvas(bool activate = true)
    {
        if (!storeCanvasIsLoaded)
        {
            // Instantiate, set variables
            storeCanvas = Instantiate(Resources.Load("Prefabs/StoreCanvas", typeof(GameObject)), canvasesObject) as GameObject;

            storeManager = storeCanvas.GetComponent<StoreManager>();
            // The StoreManager receives the DataManager once per store canvas instance; later
            // loads reuse it.
            storeManager.Init(dataManager);

            // GameObject.Find returns only active objects and searches the whole scene by name.
            // The panel is therefore located while still active, before it is hidden two lines
            // below.
            storeCodexPanel = GameObject.Find("StoreCodexPanel");
            storeCodexPanelScript = storeCodexPanel.GetComponent<UIStoreCodexPanel>();
            storeCodexPanel.SetActive(false);

            storeCanvasIsLoaded = true;
        }
        if (activate)
        {
            ActivateCanvas(CanvasEnum.store);
        }
        // These run on every call, even when activate is false, so the store text and view are
        // refreshed each time the store is loaded. They rely on storeManager having been set by a
        // first load.
        storeManager.UpdateText();
        storeManager.SwitchToStore();
    }

    void LoadCodexCanvas(bool activate = true)
    {
        if (!codexCanvasIsLoaded)
        {
            // Instantiate, set variables
            codexCanvas = Instantiate(Resources.Load("Prefabs/CodexCanvas", typeof(GameObject)), canvasesObject) as GameObject;
            codexManager = codexCanvas.GetComponent<CodexManager>();
            codexManager.Init(dataManager);

            codexCanvasIsLoaded = true;
        }
        // The codex content is rebuilt and its detail panel hidden on every load. An entry opened
        // earlier is therefore closed, and StoreCodexPanelToCodex must open its entry after this
        // load.
        codexManager.InstantiateCodex();

        codexManager.codexPanel.SetActive(false);

        if (activate)
        {
            ActivateCanvas(CanvasEnum.codex);
        }
    }
    void LoadKeepGoingCanvas(bool activate = true)
    {
        if (!keepGoingCanvasIsLoaded)
        {
            // Instantiate then set variables
            keepGoingCanvas = Instantiate(Resources.Load("Prefabs/KeepGoingCanvas", typeof(GameObject)), canvasesObject) as GameObject;

            // Load Components
            keepGoing_svContent = keepGoingCanvas.transform.Find("Scroll View/Viewport/Content");
            keepGoing_svContentRect = keepGoing_svContent.GetComponent<RectTransform>();
            keepGoing_resultText = keepGoing_svContent.transform.Find("MatchResultText").GetComponent<TextMeshProUGUI>();
            // Gotta load SoW, too
            keepGoing_SpoilsOfWar = keepGoing_svContent.transform.Find("SpoilsOfWar").GetComponent<UISpoilsOfWar>();
            keepGoing_SpoilsOfWar.Init();

            keepGoingCanvasIsLoaded = true;
        }
        if (activate)
        {
            ActivateCanvas(CanvasEnum.keepGoing);
        }
    }

    void LoadPlaySelectCanvas(bool activate = true)
    {
        if (!playSelectCanvasIsLoaded)
        {
            // Instantiate stuff
            playSelectCanvas = Instantiate(Resources.Load("Prefabs/PlayTypeSelectCanvas", typeof(GameObject)), canvasesObject) as GameObject;

            // Load Objects connected to Canvas
            practiceSelectStuffPanel = playSelectCanvas.transform.Find("PracticeSelectStuffPanel").gameObject;
            practiceSelect_bossItemSelect = practiceSelectStuffPanel.transform.Find("Panel/BossItemSelect").GetComponent<UIBossItemSelect>();
            practiceSelect_healthpack = practiceSelectStuffPanel.transform.Find("Panel/HealthPackSelect").GetComponent<UIHealthPackSelect>();
            practiceSelect_gundropdown = practiceSelectStuffPanel.transform.Find("Panel/GunSelect").GetComponent<UIGunDropdown>();
            practiceSelect_difficultydropdown = practiceSelectStuffPanel.transform.Find("Panel/Difficulty").GetComponent<UIDifficultyDropdown>();

            playSelectStuffPanel = playSelectCanvas.transform.Find("PlaySelectStuffPanel").gameObject;
            playSelect_bossItemSelect = playSelectStuffPanel.transform.Find("Panel/BossItemSelect").GetComponent<UIBossItemSelect>();
            playSelect_gundropdown = playSelectStuffPanel.transform.Find("Panel/GunSelect").GetComponent<UIGunDropdown>();
            playSelect_healthpack = playSelectStuffPanel.transform.Find("Panel/HealthPackSelect").GetComponent<UIHealthPackSelect>();

            // Each widget is initialised with the DataManager once per canvas instance. Its
            // contents are refreshed later, each time LoadPracticeSelectPanel or
            // LoadPlaySelectPanel opens the panel.
            practiceSelect_healthpack.Init(dataManager);
            practiceSelect_bossItemSelect.Init(dataManager);
            practiceSelect_gundropdown.Init(dataManager);

            practiceSelect_difficultydropdown.Init(dataManager);

            playSelect_gundropdown.Init(dataManager);
            playSelect_bossItemSelect.Init(dataManager);
            playSelect_healthpack.Init(dataManager);

            playSelectCanvasIsLoaded = true;
        }
        // Turn Panels OFF
        practiceSelectStuffPanel.SetActive(false);
        playSelectStuffPanel.SetActive(false);

        // Turn levelUpPanel Off
        levelUpPanel?.SetActive(false);

        // Turn On Menu Sound
        menuSound.SetActive(true);

        // Move On
        if (activate)
        {
            ActivateCanvas(CanvasEnum.playSelect);
        }
    }
    void LoadBlindCanvas(bool activate = true)
    {
        // Instantiated once, like the other canvases, and its BlindCanvas component initialised
        // before any option list is handed to it.
        if (!blindCanvasIsLoaded)
        {
            // Instantiate then set variables
            blindCanvas = Instantiate(Resources.Load("Prefabs/BlindCanvas", typeof(GameObject)), canvasesObject.transform) as GameObject;
            blindCanvasManager = blindCanvas.GetComponent<BlindCanvas>();
            blindCanvasManager.Init();
            blindCanvasIsLoaded = true;
        }
        if (activate)
        {
            ActivateCanvas(CanvasEnum.blindCanvas);
        }
        // After loading, the spoken menu is always reset to the welcome option list, whatever
        // currentCanvas held before.
        BlindChangeCanvas(CanvasEnum.welcome);
    }
    void LoadGameCompletedCanvas(bool activate = true)
    {
        if (!gameCompletedCanvasIsLoaded)
        {
            // Instantiate then set variables
            gameCompletedCanvas = Instantiate(Resources.Load("Prefabs/GameCompletedCanvas", typeof(GameObject)), canvasesObject) as GameObject;

            // Load Components
            gameCompleted_svContent = gameCompletedCanvas.transform.Find("Scroll View/Viewport/Content");
            gameCompleted_svContentRect = gameCompleted_svContent.GetComponent<RectTransform>();
            gameCompleted_resultText = gameCompleted_svContent.transform.Find("MatchResultText").GetComponent<TextMeshProUGUI>();
            // Gotta load SoW, too
            gameCompleted_SpoilsOfWar = gameCompleted_svContent.transform.Find("SpoilsOfWar").GetComponent<UISpoilsOfWar>();
            gameCompleted_SpoilsOfWar.Init();

            gameCompletedCanvasIsLoaded = true;
        }
        if (activate)
        {
            ActivateCanvas(CanvasEnum.gameCompleted);
        }
    }

    /// <summary>
    /// Blind-mode counterpart of ChangeCanvas. It saves when leaving a result, settings or store
    /// screen, then either loads a visual canvas (the game and result screens) or gives BlindCanvas
    /// a freshly built option list whose actions call back into this method. Lists are rebuilt on
    /// every call, so labels that include the current selection are refreshed by re-entering the
    /// same screen.
    /// </summary>
    void BlindChangeCanvas(CanvasEnum canvasToSwitch)
    {
        // currentCanvas is updated before the switch, unlike in ChangeCanvas. Option actions that
        // re-enter the same screen therefore see it as current and skip the save step.
        if (currentCanvas != canvasToSwitch) // Deal with Current Canvas...
        {
            switch (currentCanvas)
            {
                case CanvasEnum.loseScreen:
                case CanvasEnum.winScreen:
                case CanvasEnum.gameCompleted:
                case CanvasEnum.settings:
                case CanvasEnum.store:
                    dataManager.SaveStuff();
                    break;
            }
        }
        currentCanvas = canvasToSwitch;

        // Any speech still playing from the previous list is cut off before the new options are
        // presented.
        TextSpeech.TextToSpeech.instance.StopSpeak();
        switch (canvasToSwitch)
        {
            case CanvasEnum.welcome:
                {
                    // Welcome offers menu, play and store; each entry re-enters this method with
                    // the next screen.
                    var buttonList = new List<BlindCanvasElement>
                    {
                        new BlindCanvasElement(MyStrings.UIStrings.Menu, () => BlindChangeCanvas(CanvasEnum.menu)),
                        new BlindCanvasElement(MyStrings.UIStrings.Play, () => BlindChangeCanvas(CanvasEnum.playSelect)),
                        new BlindCanvasElement(MyStrings.UIStrings.Store, () => BlindChangeCanvas(CanvasEnum.store)),
                    };
                    blindCanvasManager.ChangeOptionList(buttonList);
                    break;
                }
            case CanvasEnum.menu:
                {
                    var buttonList = new List<BlindCanvasElement>
                    {
                        new BlindCanvasElement(MyStrings.UIStrings.Scoreboard, () => BlindChangeCanvas(CanvasEnum.scoreboard)),
                        new BlindCanvasElement(MyStrings.UIStrings.Credits, () => BlindChangeCanvas(CanvasEnum.credits)),
                        new BlindCanvasElement(MyStrings.UIStrings.Codex, () => BlindChangeCanvas(CanvasEnum.codex)),
                        new BlindCanvasElement(MyStrings.UIStrings.Settings, () => BlindChangeCanvas(CanvasEnum.settings)),
                        new BlindCanvasElement(MyStrings.UIStrings.Back, () => BlindChangeCanvas(CanvasEnum.welcome)),
                    };
                    blindCanvasManager.ChangeOptionList(buttonList);
                    break;
                }
            case CanvasEnum.game:
                {
                    // Unlike ChangeCanvas, this path destroys no menu-side canvases. It only
                    // preloads the hidden result canvases and shows the game HUD over the blind
                    // canvas.
                    LoadLoseScreenCanvas(false);
                    LoadWinScreenCanvas(false);
                    LoadKeepGoingCanvas(false);
                    LoadGameCompletedCanvas(false);

                    LoadGameCanvas();
                }
                break;
            case CanvasEnum.loseScreen:
                LoadLoseScreenCanvas();
                break;
            case CanvasEnum.winScreen:
                LoadWinScreenCanvas();
                break;
            case CanvasEnum.credits:
                {
                    var buttonList = new List<BlindCanvasElement>
                    {
                        new BlindCanvasElement(MyStrings.UIStrings.Back, () => BlindChangeCanvas(CanvasEnum.menu))
                    };
                    blindCanvasManager.ChangeOptionList(buttonList);
                    break;
                }
            case CanvasEnum.scoreboard:
                {
                    var buttonList = new List<BlindCanvasElement>
                    {
                         new BlindCanvasElement(MyStrings.UIStrings.Back, () => BlindChangeCanvas(CanvasEnum.menu))
                    };
                    blindCanvasManager.ChangeOptionList(buttonList);
                    break;
                }
            case CanvasEnum.settings:
                {
                    // One entry per Language value, plus Back. Choosing a language changes it and
                    // re-enters settings, which rebuilds every label in the new language.
                    var langElementList = System.Enum.GetValues(typeof(Language)).Cast<Language>().Select
                        (item => new BlindCanvasElement(item.ToString(), 
                        () =>
                            {
                                UILanguageSelect.ChangeLanguageFromBlind(item);
                                BlindChangeCanvas(CanvasEnum.settings);
                            }
                        )).ToList();
                    langElementList.Add(new BlindCanvasElement(MyStrings.UIStrings.Back,
                        () => { BlindChangeCanvas(CanvasEnum.settings); }
                        ));

                    // Each volume choice is labelled as its value times 100, so 0.2 is spoken as
                    // 20. Choosing one sets the static DataManager.Volume and returns to the
                    // settings list.
                    var volumesList = Mathg.ListOfFloats(1.0f, 0.2f).Select
                        (num => new BlindCanvasElement((num * 100f).ToString(),
                        () =>
                        {
                            DataManager.Volume = num;
                            BlindChangeCanvas(CanvasEnum.settings);
                        }
                        )).ToList();
                    volumesList.Add(new BlindCanvasElement(MyStrings.UIStrings.Back,
                        () => { BlindChangeCanvas(CanvasEnum.settings); }
                        ));

                    // Built the same way as the volume list, but the choice sets
                    // DataManager.MusicVolume instead.
                    var musicVolumesList = Mathg.ListOfFloats(1.0f, 0.2f).Select
                        (num => new BlindCanvasElement((num * 100f).ToString(),
                        () =>
                        {
                            DataManager.MusicVolume = num;
                            BlindChangeCanvas(CanvasEnum.settings);
                        }
                        )).ToList();
                    musicVolumesList.Add(new BlindCanvasElement(MyStrings.UIStrings.Back,
                        () => { BlindChangeCanvas(CanvasEnum.settings); }
                        ));
                    var buttonList = new List<BlindCanvasElement>
                    {
                        new BlindCanvasElement(MyStrings.UIStrings.Volume, () => { blindCanvasManager.ChangeOptionList(volumesList); }),
                        new BlindCanvasElement(MyStrings.UIStrings.MusicVolume, () => { blindCanvasManager.ChangeOptionList(musicVolumesList); }),
                        new BlindCanvasElement(MyStrings.UIStrings.LanguageText, () => { blindCanvasManager.ChangeOptionList(langElementList); }),
                        new BlindCanvasElement(MyStrings.UIStrings.BlindMode, () => {
                                // Flips only the stored setting and speaks the new state.
                                // UseBlindMode itself is read in Init, so the running session
                                // keeps its current mode.
                                dataManager.settings.UseBlindMode = !dataManager.settings.UseBlindMode;
                                TextToSpeech.instance.StartSpeak(BoolHelper.OnOrOff(dataManager.settings.UseBlindMode)); }),
                        new BlindCanvasElement(MyStrings.UIStrings.Back, () => BlindChangeCanvas(CanvasEnum.menu)),
                    };
                    blindCanvasManager.ChangeOptionList(buttonList);
                    break;
                }

            case CanvasEnum.store:
                {
                    var buttonList = new List<BlindCanvasElement>
                    {
                        new BlindCanvasElement(MyStrings.UIStrings.Store, () => blindCanvasManager.ChangeOptionList(BuyableElementList())),
                        new BlindCanvasElement(MyStrings.UIStrings.Items, () => blindCanvasManager.ChangeOptionList(ItemElementList())),
                        new BlindCanvasElement(MyStrings.UIStrings.Back, () => BlindChangeCanvas(CanvasEnum.welcome)),
                    };
                    blindCanvasManager.ChangeOptionList(buttonList);
                    break;
                }
            case CanvasEnum.codex:
                {
                    // Choosing a codex entry only speaks its text and leaves the list as it is.
                    // Back in each sub-list rebuilds the codex top list.
                    var buyableElementList = System.Enum.GetValues(typeof(Buyable)).Cast<Buyable>().Select
                        (item => new BlindCanvasElement(MyStrings.BuyableTranslator(item),
                        () =>
                        {
                            TextToSpeech.instance.StartSpeak(MyStrings.CodexEntries.BuyableCodexEntry(item));
                        }
                        )).ToList();
                    buyableElementList.Add(new BlindCanvasElement(MyStrings.UIStrings.Back,
                        () => { BlindChangeCanvas(CanvasEnum.codex); }
                        ));
                    // Enemies and bosses come from DataManager's sorted codex lists, while items
                    // and boss items are taken from every enum value.
                    var enemyElementList = dataManager.things.EnemyCodexSorted().Select
                        (item => new BlindCanvasElement(MyStrings.EnemyTranslator(item),
                        () =>
                        {
                            TextToSpeech.instance.StartSpeak(MyStrings.CodexEntries.EnemyCodexEntry(item));
                        }
                        )).ToList();
                    enemyElementList.Add(new BlindCanvasElement(MyStrings.UIStrings.Back,
                        () => { BlindChangeCanvas(CanvasEnum.codex); }
                        ));
                    var bossElementList = dataManager.things.BossCodexSorted().Select
                        (item => new BlindCanvasElement(MyStrings.BossTranslator(item),
                        () =>
                        {
                            TextToSpeech.instance.StartSpeak(MyStrings.CodexEntries.BossCodexEntry(item));
                        }
                        )).ToList();
                    bossElementList.Add(new BlindCanvasElement(MyStrings.UIStrings.Back,
                        () => { BlindChangeCanvas(CanvasEnum.codex); }
                        ));
                    // BossItem.Nothing is left out of the spoken boss item codex.
                    var bossItemElementList = System.Enum.GetValues(typeof(BossItem)).Cast<BossItem>().Where(item => item != BossItem.Nothing).Select
                        (item => new BlindCanvasElement(MyStrings.BossItemTranslator(item),
                        () =>
                        {
                            TextToSpeech.instance.StartSpeak(MyStrings.CodexEntries.BossItemCodexEntry(item));
                        }
                        )).ToList();
                    bossItemElementList.Add(new BlindCanvasElement(MyStrings.UIStrings.Back,
                        () => { BlindChangeCanvas(CanvasEnum.codex); }
                        ));
                    var buttonList = new List<BlindCanvasElement>
                    {
                        new BlindCanvasElement(MyStrings.UIStrings.Items, () => blindCanvasManager.ChangeOptionList(buyableElementList)),
                        new BlindCanvasElement(MyStrings.UIStrings.Enemies, () => blindCanvasManager.ChangeOptionList(enemyElementList)),
                        new BlindCanvasElement(MyStrings.UIStrings.Bosses, () => blindCanvasManager.ChangeOptionList(bossElementList)),
                        new BlindCanvasElement(MyStrings.UIStrings.BossItems, () => blindCanvasManager.ChangeOptionList(bossItemElementList)),
                        new BlindCanvasElement(MyStrings.UIStrings.Back, () => BlindChangeCanvas(CanvasEnum.menu)),
                    };
                    blindCanvasManager.ChangeOptionList(buttonList);
                    break;
                }
            case CanvasEnum.keepGoing:
                LoadKeepGoingCanvas();
                break;
            case CanvasEnum.gameCompleted:
                LoadGameCompletedCanvas();
                break;
            case CanvasEnum.playSelect:
                {
                    // BlindMode Set Items
                    dataManager.BossItemSlot1 = BossItem.Nothing;
                    dataManager.BossItemSlot2 = BossItem.Nothing;
                    if (dataManager.things.weaponsThePlayerHas.Any())
                    {
                        dataManager.weaponTypeToUse = dataManager.things.WeaponsSorted()[0];
                    }
                    var buttonList = new List<BlindCanvasElement>
                    {
                        new BlindCanvasElement(MyStrings.UIStrings.Play, () => BlindChangeCanvas(CanvasEnum.blindStoryPanel)),
                        new BlindCanvasElement(MyStrings.UIStrings.Practice, () => BlindChangeCanvas(CanvasEnum.blindPracticePanel)),
                        new BlindCanvasElement(MyStrings.UIStrings.Tutorial, () => Play(PlayMode.Tutorial)),
                        new BlindCanvasElement(MyStrings.UIStrings.Back, () => BlindChangeCanvas(CanvasEnum.welcome)),
                    };
                    blindCanvasManager.ChangeOptionList(buttonList);
                    break;
                }
            case CanvasEnum.blindCanvas:
                // blindCanvas is the visible container, not a menu screen, so it has no option
                // list of its own.
                throw new Exception("You sure about that? Can't switch to BlindCanvas on BlindMode cause it's already on.");
            case CanvasEnum.blindStoryPanel:
                {
                    // Create Lists of Stuff
                    var weaponElementList = dataManager.things.WeaponsSorted().Select
                        (item => new BlindCanvasElement(MyStrings.WeaponTranslator(item),
                        () =>
                        {
                            dataManager.weaponTypeToUse = item;
                            BlindChangeCanvas(CanvasEnum.blindStoryPanel);
                        }
                        )).ToList();
                    weaponElementList.Add(new BlindCanvasElement(MyStrings.UIStrings.Back,
                        () => { BlindChangeCanvas(CanvasEnum.blindStoryPanel); }
                        ));
                    // Slot 1 choices exclude whatever is in slot 2, and slot 2 choices exclude
                    // slot 1. Nothing is appended when missing, so the two slots cannot hold the
                    // same real item and each can always be emptied. Example: owning A and B with
                    // B in slot 2 leaves slot 1 the choices A and Nothing.
                    var allBossItems = dataManager.things.bossItemsThePlayerHas.Keys.Where(item => item != dataManager.BossItemSlot2).ToList();
                    if (!allBossItems.Contains(BossItem.Nothing))
                    {
                        allBossItems.Add(BossItem.Nothing);
                    }
                    var allBossItems2 = dataManager.things.bossItemsThePlayerHas.Keys.Where(item => item != dataManager.BossItemSlot1).ToList();
                    if (!allBossItems2.Contains(BossItem.Nothing))
                    {
                        allBossItems2.Add(BossItem.Nothing);
                    }
                    var bossItemElementList = allBossItems.Select
                        (item => new BlindCanvasElement(MyStrings.BossItemTranslator(item),
                        () =>
                        {
                            dataManager.BossItemSlot1 = item;
                            BlindChangeCanvas(CanvasEnum.blindStoryPanel);
                        }
                        )).ToList();
                    bossItemElementList.Add(new BlindCanvasElement(MyStrings.UIStrings.Back,
                        () => { BlindChangeCanvas(CanvasEnum.blindStoryPanel); }
                        ));
                    var bossItemElementList2 = allBossItems2.Select
                        (item => new BlindCanvasElement(MyStrings.BossItemTranslator(item),
                        () =>
                        {
                            dataManager.BossItemSlot2 = item;
                            BlindChangeCanvas(CanvasEnum.blindStoryPanel);
                        }
                        )).ToList();
                    bossItemElementList2.Add(new BlindCanvasElement(MyStrings.UIStrings.Back,
                        () => { BlindChangeCanvas(CanvasEnum.blindStoryPanel); }
                        ));
                    // Each health pack count comes from Mathg.ListOfInts with the owned count.
                    // Choosing one stores it in healthpacksToUse and returns to this panel.
                    var healthpacksList = Mathg.ListOfInts(dataManager.things.healthpackNumber, 1).Select
                        (num => new BlindCanvasElement(num.ToString(),
                        () =>
                        {
                            dataManager.healthpacksToUse = num;
                            BlindChangeCanvas(CanvasEnum.blindStoryPanel);
                        }
                        )).ToList();
                    healthpacksList.Add(new BlindCanvasElement(MyStrings.UIStrings.Back,
                        () => { BlindChangeCanvas(CanvasEnum.blindStoryPanel); }
                        ));
                    // The weapon label adds the selected weapon on a new line only when any weapon
                    // is owned; otherwise just the Weapon label is spoken.
                    var weaponString = dataManager.things.weaponsThePlayerHas.Any() ? '\n' + MyStrings.WeaponTranslator(dataManager.weaponTypeToUse) : string.Empty;
                    var buttonList = new List<BlindCanvasElement>
                    {
                        new BlindCanvasElement(MyStrings.UIStrings.Play, () => Play(PlayMode.Story)),
                        new BlindCanvasElement(MyStrings.UIStrings.BossItems + '\n' + MyStrings.BossItemTranslator( dataManager.BossItemSlot1), () => blindCanvasManager.ChangeOptionList(bossItemElementList)),
                        new BlindCanvasElement(MyStrings.UIStrings.BossItems + '\n' + MyStrings.BossItemTranslator( dataManager.BossItemSlot2), () => blindCanvasManager.ChangeOptionList(bossItemElementList2)),
                        new BlindCanvasElement(MyStrings.UIStrings.Weapon + weaponString, () => blindCanvasManager.ChangeOptionList(weaponElementList)),
                        new BlindCanvasElement(MyStrings.UIStrings.HealthPacksNoColon, () => blindCanvasManager.ChangeOptionList(healthpacksList)),
                        new BlindCanvasElement(MyStrings.UIStrings.Back, () => BlindChangeCanvas(CanvasEnum.playSelect)),
                    };
                    blindCanvasManager.ChangeOptionList(buttonList);
                    break;
                }
            // Same as the story panel plus a difficulty list, with every action returning to the
            // practice panel instead.
            case CanvasEnum.blindPracticePanel:
                {
                    // Create Lists of Stuff
                    var weaponElementList = dataManager.things.WeaponsSorted().Select
                        (item => new BlindCanvasElement(MyStrings.WeaponTranslator(item),
                        () =>
                        {
                            dataManager.weaponTypeToUse = item;
                            BlindChangeCanvas(CanvasEnum.blindPracticePanel);
                        }
                        )).ToList();
                    weaponElementList.Add(new BlindCanvasElement(MyStrings.UIStrings.Back,
                        () => { BlindChangeCanvas(CanvasEnum.blindPracticePanel); }
                        ));
                    var allBossItems = dataManager.things.bossItemsThePlayerHas.Keys.Where(item => item != dataManager.BossItemSlot2).ToList();
                    if (!allBossItems.Contains(BossItem.Nothing))
                    {
                        allBossItems.Add(BossItem.Nothing);
                    }
                    var allBossItems2 = dataManager.things.bossItemsThePlayerHas.Keys.Where(item => item != dataManager.BossItemSlot1).ToList();
                    if (!allBossItems2.Contains(BossItem.Nothing))
                    {
                        allBossItems2.Add(BossItem.Nothing);
                    }
                    var bossItemElementList = allBossItems.Select
                        (item => new BlindCanvasElement(MyStrings.BossItemTranslator(item),
                        () =>
                        {
                            dataManager.BossItemSlot1 = item;
                            BlindChangeCanvas(CanvasEnum.blindPracticePanel);
                        }
                        )).ToList();
                    bossItemElementList.Add(new BlindCanvasElement(MyStrings.UIStrings.Back,
                        () => { BlindChangeCanvas(CanvasEnum.blindPracticePanel); }
                        ));
                    var bossItemElementList2 = allBossItems2.Select
                        (item => new BlindCanvasElement(MyStrings.BossItemTranslator(item),
                        () =>
                        {
                            dataManager.BossItemSlot2 = item;
                            BlindChangeCanvas(CanvasEnum.blindPracticePanel);
                        }
                        )).ToList();
                    bossItemElementList2.Add(new BlindCanvasElement(MyStrings.UIStrings.Back,
                        () => { BlindChangeCanvas(CanvasEnum.blindPracticePanel); }
                        ));
                    var healthpacksList = Mathg.ListOfInts(dataManager.things.healthpackNumber, 1).Select
                        (num => new BlindCanvasElement(num.ToString(),
                        () =>
                        {
                            dataManager.healthpacksToUse = num;
                            BlindChangeCanvas(CanvasEnum.blindPracticePanel);
                        }
                        )).ToList();
                    healthpacksList.Add(new BlindCanvasElement(MyStrings.UIStrings.Back,
                        () => { BlindChangeCanvas(CanvasEnum.blindPracticePanel); }
                        ));

                    // One entry per DifficultyLevel value; choosing one stores it in
                    // dataManager.difficultyLevel.
                    var difficultyElementList = System.Enum.GetValues(typeof(DifficultyLevel)).Cast<DifficultyLevel>().Select
                        (item => new BlindCanvasElement(MyStrings.DifficultiesTranslator(item),
                        () =>
                        {
                            dataManager.difficultyLevel = item;
                            BlindChangeCanvas(CanvasEnum.blindPracticePanel);
                        }
                        )).ToList();
                    difficultyElementList.Add(new BlindCanvasElement(MyStrings.UIStrings.Back,
                        () => { BlindChangeCanvas(CanvasEnum.blindPracticePanel); }
                        ));

                    var weaponString = dataManager.things.weaponsThePlayerHas.Any() ? '\n' + MyStrings.WeaponTranslator(dataManager.weaponTypeToUse) : string.Empty;
                    var buttonList = new List<BlindCanvasElement>
                    {
                        new BlindCanvasElement(MyStrings.UIStrings.Play, () => Play(PlayMode.Practice)),
                        new BlindCanvasElement(MyStrings.UIStrings.BossItems + '\n' + MyStrings.BossItemTranslator( dataManager.BossItemSlot1), () => blindCanvasManager.ChangeOptionList(bossItemElementList)),
                        new BlindCanvasElement(MyStrings.UIStrings.BossItems + '\n' + MyStrings.BossItemTranslator( dataManager.BossItemSlot2), () => blindCanvasManager.ChangeOptionList(bossItemElementList2)),
                        new BlindCanvasElement(MyStrings.UIStrings.Weapon + weaponString, () => blindCanvasManager.ChangeOptionList(weaponElementList)),
                        new BlindCanvasElement(MyStrings.UIStrings.HealthPacksNoColon, () => blindCanvasManager.ChangeOptionList(healthpacksList)),
                        new BlindCanvasElement(MyStrings.UIStrings.Difficulty, () => blindCanvasManager.ChangeOptionList(difficultyElementList)),
                        new BlindCanvasElement(MyStrings.UIStrings.Back, () => BlindChangeCanvas(CanvasEnum.playSelect)),
                    };
                    blindCanvasManager.ChangeOptionList(buttonList);
                    break;
                }
            default:
                {
                    throw new Exception("CanvasEnum type not dealt with on BlindChangeCanvas/CanvasManager");
                }
        }
    }

    /// <summary>
    /// Builds the spoken store list: everything buyablesAvailable returns, minus the buyables
    /// matching weapons already owned, each labelled with its name and price. A purchase happens
    /// only when coins cover the price, and either way the list is rebuilt so it reflects the state
    /// after the attempt.
    /// </summary>
    List<BlindCanvasElement> BuyableElementList()
    {
        var allSensibleBuyables = dataManager.things.weaponsThePlayerHas.Select(Weapon.WeaponTypeToBuyable);
        // Except also removes duplicate entries from the result, so each buyable is offered once.
        var everythingLeft = dataManager.things.buyablesAvailable().Except(allSensibleBuyables);
        var list = everythingLeft.Select
            (item => new BlindCanvasElement(MyStrings.BuyableTranslator(item) + ' ' + StoreManager.PriceTable[item],
            () =>
            {
                if (dataManager.things.coins >= StoreManager.PriceTable[item]) dataManager.Bought(item);
                blindCanvasManager.ChangeOptionList(BuyableElementList());
            }
            )).ToList();
        list.Add(new BlindCanvasElement(MyStrings.UIStrings.Back,
            () => { BlindChangeCanvas(CanvasEnum.store); }
      ));
        return list;
    }

    /// <summary>
    /// Lists the buyables for owned weapons, where choosing one just rebuilds the list, with Back
    /// last. Health packs are inserted first with the current owned count and are the only entry
    /// that can buy something.
    /// </summary>
    List<BlindCanvasElement> ItemElementList()
    {
        var allSensibleBuyables = dataManager.things.weaponsThePlayerHas.Select(Weapon.WeaponTypeToBuyable);
        var itemElementList = allSensibleBuyables.Select
            (item => new BlindCanvasElement(MyStrings.BuyableTranslator(item),
            () =>
            {
                blindCanvasManager.ChangeOptionList(ItemElementList());
            }
            )).ToList();
        itemElementList.Insert(0, new BlindCanvasElement(MyStrings.BuyableTranslator(Buyable.HealthPacks) + ' ' + dataManager.things.healthpackNumber,
            () =>
            {
                // Bought is called only when coins cover the health pack price. The list is
                // rebuilt so the spoken count updates.
                if (dataManager.things.coins >= StoreManager.PriceTable[Buyable.HealthPacks]) dataManager.Bought(Buyable.HealthPacks);
                blindCanvasManager.ChangeOptionList(ItemElementList());
            }
            ));
        itemElementList.Add(new BlindCanvasElement(MyStrings.UIStrings.Back,
            () => { BlindChangeCanvas(CanvasEnum.store); }
      ));
        return itemElementList;
    }

    /// <summary>
    /// Handler for LanguageChangedEvent. It writes into the settings canvas, so it is only valid
    /// while that canvas exists, which the subscribe and unsubscribe pairing keeps.
    /// </summary>
    void UpdateVersionText()
    {
        versionText.text = MyStrings.VersionText;
    }

    public void UpdateGameText()
    {
        // Picks the full or short HUD layout from the ShowExtraText setting each time it is
        // called.
        if (dataManager.settings.ShowExtraText)
        {
            FullText();
        }
        else
        {
            LessText();
        }
    }

    void LessText()
    {
        // Writes ammo, health and a packs-left/packs-chosen pair; for example, 2 packs left out of
        // 3 chosen shows 2/3. It needs player, which Play sets.
        game_weaponText.text = player.weapon.AmmoText();
        game_healthText.text = player.Health.ToString();
        game_healthpackText.text = player.HealthpackNumber + "/" + dataManager.healthpacksToUse;
    }

    void FullText()
    {
        throw new Exception("Reenable this function if you want to use it");
    }

    void UpdateTimeText()
    {
        // With extra text off, the field is blanked every frame instead of being left showing an
        // old time.
        if (!dataManager.settings.ShowExtraText)
        {
            game_timeText.text = string.Empty;
            return;
        }
        // Elapsed game time since controller.timeAtStart, using Time.time. For example, 65 s shows
        // 1:05s, and 3725 s shows 1:02:05s, because the hours part appears only when it is
        // nonzero.
        var t = System.TimeSpan.FromSeconds(Time.time - controller.timeAtStart);

        game_timeText.text = (t.Hours > 0)
            ? MyStrings.UIStrings.Time + $"{t.Hours}:{t.Minutes:D2}:{t.Seconds:D2}s"
            : MyStrings.UIStrings.Time + $"{t.Minutes}:{t.Seconds:D2}s";
    }

    public void LoseGame(Scores.MatchResult matchResult, WeaponType weaponType)
    {
        // The result screens run as coroutines because their layout depends on text sizes that are
        // only available a few frames after the text is set.
        StartCoroutine(LoseTextCoroutine(matchResult, weaponType));
    }

    IEnumerator LoseTextCoroutine(Scores.MatchResult matchResult, WeaponType weaponType)
    {
        ChangeCanvas(CanvasEnum.loseScreen);

        // Only story mode has stakes. With JadePendant, coins are zeroed but the boss items gained
        // are kept; without it, those items are discarded and the weapon used plus both equipped
        // boss items are removed. Practice and tutorial results skip both branches.
        if (matchResult.playMode == PlayMode.Story)
        {
            if (dataManager.HasBossItem(BossItem.JadePendant))
            {
                matchResult.coinsCollected = 0;
                dataManager.things.AddBossItem(matchResult.bossItemsGotten);
                // SpoilsOfWar is filled before the frame wait here, while the other coroutines
                // fill it after the wait.
                lose_SpoilsOfWar.UpdateSoWText(matchResult.bossItemsGotten);
            }
            else
            {
                matchResult.bossItemsGotten.Clear();
                dataManager.things.RemoveWeapon(weaponType);
                dataManager.things.RemoveBossItem(dataManager.BossItemSlot1);
                dataManager.things.RemoveBossItem(dataManager.BossItemSlot2);
                // The slot values are still passed after removal so the panel can name what was
                // lost; the slots themselves are not cleared here.
                lose_SpoilsOfWar.UpdateLostItemsText(weaponType, dataManager.BossItemSlot1, dataManager.BossItemSlot2);
            }
        }
        DebugEnableBackground(true);

        // IsHiScore is evaluated before SaveScore runs at the end of the coroutine.
        var isHi = dataManager.IsHiScore(matchResult);
        // EndText is constructed with the result text, the match result, the high-score flag, and
        // the current xp and coins, read after the changes above.
        var loseText = new Classes.EndText(this, lose_resultText, matchResult, isHi, dataManager.things.xp, dataManager.things.coins);

        // Initially, all this stuff is in wrong place. Corrects itself immediately. Takes 3 frames.
        // Improvemt 1: Wait 3 frames, which is basically imperceptible
        yield return null;
        yield return null;
        yield return null;

        // SpoilsOfWar is placed 250 units below the result text's measured height, and the scroll
        // content grows to cover it plus 50. Example: a text height of 400 and a panel height of
        // 300 put the panel at y −650 and make the content 1000 tall.
        var sowYPos = lose_resultText.GetComponent<RectTransform>().rect.height + 250.0f;
        var _sowRect = lose_SpoilsOfWar.GetComponent<RectTransform>();
        _sowRect.anchoredPosition = new Vector2(0.0f, -sowYPos);

        lose_svContentRect.sizeDelta = new Vector2(lose_svContentRect.sizeDelta.x,
            sowYPos + _sowRect.rect.height + 50.0f);

        // Improvement 2: wait a frame more because it seems to like that
        yield return null;

        // The score is saved only after the layout and one further frame.
        dataManager.SaveScore(matchResult);
    }
    public void WinGame(Scores.MatchResult matchResult)
    {
        // A win keeps the leftover health packs and gained boss items. Leave also arrives here
        // with the parked keep-going result.
        StartCoroutine(WinGameCoroutine(matchResult));
    }

    IEnumerator WinGameCoroutine(Scores.MatchResult matchResult)
    {
        ChangeCanvas(CanvasEnum.winScreen);
        DebugEnableBackground(true);

        // Rewards are granted before IsHiScore and EndText, so the xp and coins passed to EndText
        // are read after this step.
        dataManager.things.IncreaseHealthPack(matchResult.healthpacksLeft);
        dataManager.things.AddBossItem(matchResult.bossItemsGotten);

        var isHi = dataManager.IsHiScore(matchResult);
        var winText = new Classes.EndText(this, win_resultText, matchResult, isHi, dataManager.things.xp, dataManager.things.coins);

        // Initially, all this stuff is in wrong place. Corrects itself immediately. Takes 3 frames.
        // Improvemt 1: Wait 3 frames, which is basically imperceptible
        yield return null;
        yield return null;
        yield return null;

        // The SpoilsOfWar text is set after the wait and before the panel's height is read for the
        // content size.
        win_SpoilsOfWar.UpdateSoWText(matchResult.bossItemsGotten);

        var sowYPos = win_resultText.GetComponent<RectTransform>().rect.height + 250.0f;
        var _sowRect = win_SpoilsOfWar.GetComponent<RectTransform>();
        _sowRect.anchoredPosition = new Vector2(0.0f, -sowYPos);

        win_svContentRect.sizeDelta = new Vector2(win_svContentRect.sizeDelta.x,
            sowYPos + _sowRect.rect.height + 50.0f);
        dataManager.SaveScore(matchResult);
    }

    public void IxtabsLoseGame(Scores.MatchResult matchResult)
    {
        // Shows the lose screen but rewards like a win: leftover health packs and gained boss
        // items are added and nothing is removed, unlike LoseTextCoroutine.
        StartCoroutine(IxtabsLoseGameCoroutine(matchResult));
    }

    IEnumerator IxtabsLoseGameCoroutine(Scores.MatchResult matchResult)
    {
        ChangeCanvas(CanvasEnum.loseScreen);

        dataManager.things.IncreaseHealthPack(matchResult.healthpacksLeft);
        dataManager.things.AddBossItem(matchResult.bossItemsGotten);

        DebugEnableBackground(true);

        var isHi = dataManager.IsHiScore(matchResult);
        var loseText = new Classes.EndText(this, lose_resultText, matchResult, isHi, dataManager.things.xp, dataManager.things.coins);

        // Initially, all this stuff is in wrong place. Corrects itself immediately. Takes 3 frames.
        // Improvemt 1: Wait 3 frames, which is basically imperceptible
        yield return null;
        yield return null;
        yield return null;

        lose_SpoilsOfWar.UpdateSoWText(matchResult.bossItemsGotten);

        var sowYPos = lose_resultText.GetComponent<RectTransform>().rect.height + 250.0f;
        var _sowRect = lose_SpoilsOfWar.GetComponent<RectTransform>();
        _sowRect.anchoredPosition = new Vector2(0.0f, -sowYPos);

        lose_svContentRect.sizeDelta = new Vector2(lose_svContentRect.sizeDelta.x,
            sowYPos + _sowRect.rect.height + 50.0f);

        dataManager.SaveScore(matchResult);
    }

    public void SwitchToKeepGoing(Scores.MatchResult matchResult)
    {
        // Uses the same layout steps as the other result screens, but grants nothing, forces the
        // high-score flag to false, and parks the result for KeepGoing or Leave.
        StartCoroutine(KeepGoingCoroutine(matchResult));
    }

    IEnumerator KeepGoingCoroutine(Scores.MatchResult matchResult)
    {
        ChangeCanvas(CanvasEnum.keepGoing);
        DebugEnableBackground(true);

        // this one won't save; they get what comes later
        var winText = new Classes.EndText(this, keepGoing_resultText, matchResult, false, dataManager.things.xp, dataManager.things.coins, World.NumOfWorlds - matchResult.lastTemple);

        // Initially, all this stuff is in wrong place. Corrects itself immediately. Takes 3 frames.
        // Improvemt 1: Wait 3 frames, which is basically imperceptible
        yield return null;
        yield return null;
        yield return null;

        keepGoing_SpoilsOfWar.UpdateSoWText(matchResult.bossItemsGotten);
        var sowYPos = keepGoing_resultText.GetComponent<RectTransform>().rect.height + 250.0f;
        var _sowRect = keepGoing_SpoilsOfWar.GetComponent<RectTransform>();
        _sowRect.anchoredPosition = new Vector2(0.0f, -sowYPos);

        keepGoing_svContentRect.sizeDelta = new Vector2(keepGoing_svContentRect.sizeDelta.x,
            sowYPos + _sowRect.rect.height + 50.0f);
        // Stored only after the three-frame layout wait, so KeepGoing or Leave called before then
        // finds keepGoingResult still null.
        keepGoingResult = matchResult;
    }
    public void SwitchToGameCompleted(Scores.MatchResult matchResult)
    {
        StartCoroutine(GameCompletedCoroutine(matchResult));
    }

    /// <summary>
    /// Same as WinGameCoroutine but on the game-completed canvas; rewards are granted and the score
    /// saved the same way.
    /// </summary>
    IEnumerator GameCompletedCoroutine(Scores.MatchResult matchResult)
    {
        ChangeCanvas(CanvasEnum.gameCompleted);
        DebugEnableBackground(true);

        dataManager.things.IncreaseHealthPack(matchResult.healthpacksLeft);
        dataManager.things.AddBossItem(matchResult.bossItemsGotten);

        var isHi = dataManager.IsHiScore(matchResult);
        var winText = new Classes.EndText(this, gameCompleted_resultText, matchResult, isHi, dataManager.things.xp, dataManager.things.coins);

        // Initially, all this stuff is in wrong place. Corrects itself immediately. Takes 3 frames.
        // Improvemt 1: Wait 3 frames, which is basically imperceptible
        yield return null;
        yield return null;
        yield return null;

        gameCompleted_SpoilsOfWar.UpdateSoWText(matchResult.bossItemsGotten);

        var sowYPos = gameCompleted_resultText.GetComponent<RectTransform>().rect.height + 250.0f;
        var _sowRect = gameCompleted_SpoilsOfWar.GetComponent<RectTransform>();
        _sowRect.anchoredPosition = new Vector2(0.0f, -sowYPos);

        gameCompleted_svContentRect.sizeDelta = new Vector2(gameCompleted_svContentRect.sizeDelta.x,
            sowYPos + _sowRect.rect.height + 50.0f);

        dataManager.SaveScore(matchResult);
    }

    /// <summary>
    /// Builds one text block: total kills with one indented line per codex enemy, the same for
    /// bosses, then deaths, time played, record score, all coins, level, xp and the xp still
    /// needed. Each kill line is a tab, the translated name, a colon and space, and that entry's
    /// kill count.
    /// </summary>
    void UpdateScoreboardText()
    {
        string enemiesKilledText = MyStrings.UIStrings.EnemiesKilled + dataManager.scores.enemiesKilled + "\n";

        foreach (var enemy in dataManager.things.enemiesInCodex)
        {
            enemiesKilledText += '\t' + MyStrings.EnemyTranslator(enemy) + ": " + dataManager.scores.KillScore(enemy) + "\n";
        }
        string bossKilledText = MyStrings.UIStrings.BossesKilled + dataManager.scores.bossesKilled + "\n";

        foreach (var boss in dataManager.things.bossesInCodex)
        {
            bossKilledText += '\t' + MyStrings.BossTranslator(boss) + ": " + dataManager.scores.KillScore(boss) + "\n";
        }

        sb_scoreboardText.text = enemiesKilledText + "\n" + bossKilledText + '\n'
            + MyStrings.UIStrings.Deaths + dataManager.scores.deaths + "\n\n"
            + MyStrings.UIStrings.Time + MyStrings.TimeFormatter(dataManager.scores.timePlayed) + "\n\n"
            + MyStrings.UIStrings.HighestScore + dataManager.scores.recordScorePoints + "\n\n"
            + MyStrings.UIStrings.AllCoinsCollected + dataManager.scores.allCoins + "\n\n\n\n"
            + MyStrings.UIStrings.Level + dataManager.things.Level + "\n"
            + MyStrings.UIStrings.XP + dataManager.things.xp + "\n"
            + MyStrings.UIStrings.XpNeeded + dataManager.things.XPNeededForNextLevel();
    }

    #region Play Stuff

    /// <summary>
    /// Hides the menu sound and both selection panels, switches to the game canvas, then creates
    /// the Controller. prevResult carries an earlier match into the new one, as KeepGoing does.
    /// </summary>
    public void Play(PlayMode playMode, Scores.MatchResult prevResult = null)
    {
        if (menuSound != null)
        {
            menuSound.SetActive(false);
        }
        if (practiceSelectStuffPanel != null)
        {
            practiceSelectStuffPanel.SetActive(false);
        }
        if (playSelectStuffPanel != null)
        {
            playSelectStuffPanel.SetActive(false);
        }

        // ChangeCanvas runs first, so the HUD and the hidden result canvases exist before the
        // Controller is created and before DebugEnableBackground looks up the game canvas.
        ChangeCanvas(CanvasEnum.game);
        DebugEnableBackground(dataManager.settings.debug);

        // An object named GameManager means a controller is already present. It is torn down with
        // LiteralDoom and this call then throws instead of creating a second controller.
        GameObject controllerObject = GameObject.Find("GameManager");
        if (controllerObject != null)
        {
            controllerObject.GetComponent<Controller>().LiteralDoom();
            throw new Exception("You are trying to create a controller when one already exists.");
        }

        // Seed from the clock: day of year (1–366) plus minute and second (0–59 each) plus
        // millisecond (0–999), so it lies between 1 and 1483. For example, day 100 at 30 min 15 s
        // 500 ms gives 645.
        var seed = (DateTime.Now.DayOfYear + DateTime.Now.Minute + DateTime.Now.Second + DateTime.Now.Millisecond);
        controller = Controller.CreateController(seed, playMode, prevResult);
        // player is cached for LessText, which reads its weapon, health and health pack count.
        player = controller.player;
    }

    public void KeepGoing()
    {
        // Continues the story run with a clone of the parked result, then clears the field. It
        // requires KeepGoingCoroutine to have finished.
        Play(PlayMode.Story, keepGoingResult.Clone());
        keepGoingResult = null;
    }
    public void Leave()
    {
        // Ends the run by treating the parked result as a win, so WinGameCoroutine grants the
        // health packs and boss items and saves the score.
        WinGame(keepGoingResult.Clone());
        keepGoingResult = null;
    }

    public void LoadPracticeSelectPanel()
    {
        // Shows the practice panel and refreshes its widgets from DataManager. The health pack
        // selector's SetToZero runs on every opening.
        practiceSelectStuffPanel.SetActive(true);

        practiceSelect_bossItemSelect.UpdateItems();
        practiceSelect_gundropdown.UpdateWeapons();

        practiceSelect_healthpack.UpdateText();
        practiceSelect_healthpack.SetToZero();

        practiceSelect_difficultydropdown.UpdateText();
    }

    public void LoadPlaySelectPanel()
    {
        // Story counterpart of LoadPracticeSelectPanel, without the difficulty dropdown.
        playSelectStuffPanel.SetActive(true);

        playSelect_bossItemSelect.UpdateItems();
        playSelect_gundropdown.UpdateWeapons();

        playSelect_healthpack.UpdateText();
        playSelect_healthpack.SetToZero();
    }

    #endregion

    #region Levels
    void ShowLevelUpPanel()
    {
        // Shows the popup once per flagged level change: ShowLevelUp is cleared here, and the
        // texts show levelB4 and levelAfter. It needs welcomeCanvas, because the panel is created
        // as its child.
        if (dataManager.ShowLevelUp)
        {
            // Instantiate then set variables
            if (!levelUpPanelIsLoaded)
            {
                levelUpPanel = Instantiate(Resources.Load("Prefabs/LevelUpPanel", typeof(GameObject)), welcomeCanvas.transform) as GameObject;
                lvlup_prevlvlText = levelUpPanel.transform.Find("Panel/PrevLevelText").GetComponent<TextMeshProUGUI>();
                lvlup_newlvlText = levelUpPanel.transform.Find("Panel/NewLevelText").GetComponent<TextMeshProUGUI>();
                levelUpPanelIsLoaded = true;
            }

            dataManager.ShowLevelUp = false;
            levelUpPanel.SetActive(true);
            lvlup_prevlvlText.text = dataManager.levelB4.ToString();
            lvlup_newlvlText.text = dataManager.levelAfter.ToString();
        }
    }
    #endregion

    #region CodexStoreCodex
    public void LoadStoreCodexPanel(Buyable buyableType)
    {
        // Both overloads require the store canvas to have been loaded, since that load is what
        // finds storeCodexPanel and its script.
        storeCodexPanelScript.UpdateText(buyableType, this);
        storeCodexPanel.SetActive(true);
    }
    public void LoadStoreCodexPanel(BossItem bossItem)
    {
        storeCodexPanelScript.UpdateText(bossItem, this);
        storeCodexPanel.SetActive(true);
    }

    public void StoreCodexPanelToCodex(Buyable buyable)
    {
        // Hides the popup, then opens the codex at the given entry. ChangeCanvas runs the store
        // exit step (a save) first, and LoadCodexCanvas hides the codex panel, so LoadCodexPanel
        // must come after it.
        storeCodexPanel.SetActive(false);
        ChangeCanvas(CanvasEnum.codex);
        codexManager.LoadCodexPanel(buyable);
    }
    public void StoreCodexPanelToCodex(BossItem bossItem)
    {
        storeCodexPanel.SetActive(false);
        ChangeCanvas(CanvasEnum.codex);
        codexManager.LoadCodexPanel(bossItem);
    }
    #endregion

    // This doesn't even belong here
    public UITutorialPanel LoadTutorialPanels()
    {
        // Instantiates a new tutorial panel set under the game canvas on each call, so gameCanvas
        // must be loaded. The caller receives the initialised script.
        GameObject tutorialPanelsIns = Instantiate(Resources.Load("Prefabs/UITutorialPanels", typeof(GameObject)), gameCanvas.transform) as GameObject;
        UITutorialPanel tutorialPanelScript = tutorialPanelsIns.GetComponent<UITutorialPanel>();
        tutorialPanelScript.Init();
        return tutorialPanelScript;
    }

    public Controller GetController()
    {
        // Returns the last controller Play created, or null before the first Play.
        return controller;
    }

    public void DebugEnableBackground(bool val)
    {
        // Looks up the child named Background on the game canvas on every call. gameCanvas must
        // already exist, which holds after any game start because it is only ever deactivated
        // afterwards.
        gameCanvas.transform.Find("Background").gameObject.SetActive(val);
    }
}
