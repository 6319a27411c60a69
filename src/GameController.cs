/*
 * Boots the game and switches it between the main menu and battles. Awake wires the singleton
 * services and Start begins loading the LZMA-compressed CSV config; OnCsvLoaded then creates the
 * save and player services, builds the Entitas systems and shows the main UI. A battle starts in
 * UserRequestEnterBattle, which prepares the level and loads a map scene additively; the UI then
 * calls UserRequestBattle, which sets IsBattle so that Update queues one system pass per frame.
 * EndBattle clears IsBattle, clears the entity scene and unloads the map. Save data is flushed on
 * pause and each frame when dirty.
 */
using System.Collections;
using System.IO;
using PathologicalGames;
using SevenZip.Compression.LZMA;
using Umeng;
using UnityEngine;
using UnityEngine.SceneManagement;
using Debug = UnityEngine.Debug;
using Object = System.Object;

public class GameController : MonoBehaviour
{
    /// <summary>
    /// Handed to ConfigService in Awake; battle code reads it back through
    /// _configService.GameConfig.
    /// </summary>
    public GameConfig gameConfig;
    private Entitas.Systems allSystems;
    public Bomb.Scripts.controllers.MistController mistController;
    public Bomb.Scripts.ngui.UGUICanvas canvas;


    /// <summary>
    /// Set in Awake, so it is null before this component wakes; other classes reach the camera and
    /// battle calls through it.
    /// </summary>
    public static GameController instance;
    private UIService _uiService;
    private FpsService _fpsService;

    private void Awake()
    {
        instance = this;
        // NextFrameController sets its static active field in its constructor, so adding it here
        // makes it available from Awake on.
        gameObject.AddComponent<NextFrameController>();
        // Must exist before Start, because LoadCsvConfigFromResources writes the decoded CSV into
        // it.
        _configService = new ConfigService(gameConfig);
        NicknameGenerator.getInstance().Parse();
        _uiService = UIService.getInstance();
        _uiService.BindViews(canvas);
        _fpsService = FpsService.getInstance();
        //csv生成之前执行的.
        ViewService.getInstance().BindViews(mistController);
        LevelService.getInstance();
        UserSettingsService.getInstance().ReadAndApply();

    }

    private const string UMENG_ID_D = "YOUR_UMENG_APP_KEY";//debug的umeng
    private void Start()
    {
        Umeng.Analytics.SetLogEnabled(true);
        Umeng.Analytics.StartWithAppKeyAndChannelId(UMENG_ID_D, "apk10261100");
        if (!Application.isEditor)
        {
            // Device builds keep the screen on; the editor's setting is left alone.
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
        }

        _uiService.PrepareFairyGUI();
        _uiService.ShowLoading();
        // Loads the config synchronously, but OnCsvLoaded runs one second later, so everything it
        // creates is null until then.
        LoadCsvConfigFromResources();
    }

    void OnApplicationPause(bool pauseStatus)
    {
        // Unity passes true when the app goes to the background and false when it comes back.
        if (pauseStatus)
        {
            //放下
            if (_saveService != null)
            {
                // MarkDirty forces the following write even when nothing changed; _saveService is
                // null until OnCsvLoaded, so a pause before that saves nothing.
                _saveService.MarkDirty();
                _saveService.SaveToFileWhenDirty();
            }
        }
        else
        {
            //切入
            _uiService.ShowOfflineGold();
        }
    }

    private SaveService _saveService;
    private ConfigService _configService;

    private PlayerModel _playerModel;

    private int updateDelayI;

    /// <summary>
    /// Runs once, after SetCsvConfig has stored the config, so the services and systems built here
    /// can read it.
    /// </summary>
    private void OnCsvLoaded()
    {
        _saveService = SaveService.getInstance();

        _playerModel = PlayerModel.getInstance();


        Contexts contexts = Contexts.sharedInstance;
        // Systems are created only here, so OnDestroy must cope with allSystems still being null.
        RegSystems(contexts);


        utils.Loom.Instance(); //加载loom
        //测试------------------------------
        TestCase.RunTest();

        _uiService.ShowMain();

        //5: 初始化广告
        AdService.InitAd();
    }


    /// <summary>
    /// Passed to ShowEnterBattle as its callback. The camera is reset and the level begun before
    /// IsBattle turns on, so the first queued system pass already sees the Battle state.
    /// </summary>
    private void UserRequestBattle()
    {
        MainCamController.SetBeginPos();
        LevelService.getInstance().LevelBegin();
        Contexts.sharedInstance.game.ReplaceBattlefieldState(BattlefieldStateComponent.States.Battle);
        IsBattle = true;

        //不能放主线程, 否则, 就太耗性能了
        utils.Loom.InvokeAsync(DotsRequestBattle);
        _uiService.ShowBattle();
    }

    private const string MAP2 = "Map2";
    private const string MAP3 = "Map3";
    private const string MAP4 = "Map4";

    /// <summary>
    /// mapId chooses a scene by index modulo the array length.
    /// </summary>
    private static readonly string[]
        MAP_NAMES = new[] { MAP2, MAP3, MAP4 };

    private static string curMapName;

    public void UserRequestEnterBattle(int mapId)
    {
        LevelService.getInstance().PrepareLevel(mapId);
        _uiService.ShowEnterBattle(UserRequestBattle);
        // mapId 4 gives 4 % 3 = 1, which is "Map3". A negative mapId gives a negative remainder
        // and throws IndexOutOfRangeException.
        curMapName = MAP_NAMES[mapId % MAP_NAMES.Length];
        // Additive loading keeps the current scene, and this controller with it, alive under the
        // map.
        SceneManager.LoadSceneAsync(curMapName, LoadSceneMode.Additive);
    }

    private void DotsRequestBattle()
    {
        LevelService levelService = LevelService.getInstance();

        // Static counters in these systems are reset first, so spawn timing and mist state start
        // fresh on every battle.
        SpawnTroopSystem.ResetTimes();
        MistShrinkSystem.Reset();
        HeroFindTargetSystem.Reset();
        GameConfig gameConfig = _configService.GameConfig;
        var matchVos = levelService.matchVos;
        // Each match entry i spawns at heroSpawnPosList[i], so that list needs at least
        // matchVos.Count entries. Every hero uses HeroesList[0], with the entry's star value and
        // index i.
        for (var i = 0; i < matchVos.Count; i++)
        {
            var matchVo = matchVos[i];
            var heroPos = levelService.heroSpawnPosList[i];
            var heroEntity =
                DotsUtils.SpawnHero(gameConfig.HeroesList[0], matchVo.star, heroPos, i, matchVo);
            DotsUtils.SpawnTeam(heroEntity, gameConfig.PrefabTeamCenter);
        }

        // The camera heads for the first spawn position.
        MainCamController.SetTargetPos(levelService.heroSpawnPosList[0]);
    }

    public void EndBattle()
    {
        // Cleared first, so Update queues no further system passes while the scene is being
        // cleared.
        this.IsBattle = false;

        utils.Loom.InvokeAsync(DotsEndBattle);
        _uiService.ShowBattleReward(UserRequestBackToMain);
        // curMapName is reset afterwards, so a second EndBattle call skips the unload.
        if (curMapName != null)
        {
            SceneManager.UnloadSceneAsync(curMapName);
        }

        curMapName = null;
    }

    private void DotsEndBattle()
    {
        // Puts the battlefield back into the Prepare state set at registration, then removes the
        // battle entities.
        Contexts.sharedInstance.game.ReplaceBattlefieldState(BattlefieldStateComponent.States.Prepare);
        DotsUtils.ClearScene();
    }

    public void UserRequestBackToMain()
    {
        _uiService.ShowMain();
    }


    /// <summary>
    /// Systems run top to bottom on every pass. The Input feature is empty; GameEventSystems,
    /// LevelOverCheckerSystem and DestroySystem come after all gameplay systems, so events and the
    /// end check see deaths from this pass before entities are removed.
    /// </summary>
    private void RegSystems(Contexts contexts)
    {
        //system的更新顺序, 非常重要: 
        allSystems = new Feature()
            .Add(new Feature("Input"))
            .Add(new Feature("Game")
                //1: 过会儿, 再研究 (因为出生时机和出生波次都要参考很多数据)
                .Add(new SpawnTroopSystem(contexts))

                //2: 生成View和View Controller
                .Add(new CreateViewSystem(contexts))
                //产生了仇恨 target变化
                .Add(new BuffSystem(contexts))
                .Add(new CdSystem(contexts))
                .Add(new BackSwingSystem(contexts))
                .Add(new HeroFindTargetSystem(contexts))
                .Add(new PlayerIntentSystem(contexts))
                .Add(new TroopFindTargetUnitSystem(contexts))
                .Add(new TroopDecideSystem(contexts))
                .Add(new WalkSystem(contexts))
                .Add(new DashMoveSystem(contexts))
                .Add(new MistShrinkSystem(contexts))
                .Add(new AttackSystem(contexts))
                .Add(new SkillCastSystem(contexts))
                .Add(new SceneBuffAreaSystem(contexts))
                .Add(new HitSystem(contexts))
                .Add(new ProjectileSystem(contexts))
                .Add(new AbsorbSystem(contexts))

                .Add(new DeadTroopRemasterSystem(contexts))
                .Add(new HeroPowerValidateSystem(contexts))

                //这个放到最后(也有单独的人,在valid标签之后掉血而致死,这种case也要捕获)
                //并且processAfter goodby 会造成自己马上死亡...
                .Add(new GameEventSystems(contexts))
                .Add(new LevelOverCheckerSystem(contexts))
                .Add(new DestroySystem(contexts))
            );

        // Initialize runs before the state is set to Prepare, the same state DotsEndBattle returns
        // to.
        allSystems.Initialize();
        contexts.game.ReplaceBattlefieldState(BattlefieldStateComponent.States.Prepare);
    }

    /// <summary>
    /// Guards against duplicate work: set before each queued SystemsUpdate and cleared by the first
    /// one that runs.
    /// </summary>
    private utils.AsyncVal<bool> HasAsyncTask = new utils.AsyncVal<bool> { val = false };

    private void Update()
    {
        _uiService.Tick();
        _fpsService.TickFrame();
        if (Input.GetKeyUp(KeyCode.B))
        {
            TestCase.RunTestB();
        }

        if (IsBattle)
        {
            //需要验证: systemUpdate太耗性能的假设
            HasAsyncTask.val = true;
            // If two frames queue SystemsUpdate before either runs, the first executes the systems
            // and clears the flag, and the second finds it false and does nothing.
            utils.Loom.InvokeAsync(SystemsUpdate);
        }

        if (_saveService != null)
        {
            // Runs every frame, so any change marked dirty is written within a frame of being
            // marked.
            _saveService.SaveToFileWhenDirty();
        }
    }

    private void SystemsUpdate()
    {
        // One pass is Execute, then Cleanup, then PosDisplaceHelper's update, after which the flag
        // is cleared.
        if (HasAsyncTask.val)
        {
            allSystems.Execute();
            allSystems.Cleanup();
            PosDisplaceHelper.getInstance().Update();
            HasAsyncTask.val = false;
        }
    }

    private void OnDestroy()
    {
        // allSystems is null when the object is destroyed before OnCsvLoaded has run.
        allSystems?.TearDown();
    }


    private const bool csvFromWWW = false;

    public const string JSON_URL =
        "https://downloads.example/demo/nowtroop/csv2.jsonbin";

    //1: 在线下载TXT，后期看行不行.
    IEnumerator DownloadCsvConfig()
    {
        // A coroutine version of LoadCsvConfigFromResources: it waits for the download, then
        // decodes and continues with no extra one-second delay.
        WWW config = new WWW(JSON_URL);
        yield return config;
        string ipStr = extract(config.bytes);
        _configService.SetCsvConfig(ipStr);

        OnCsvLoaded();
    }

    public void LoadCsvConfigFromResources()
    {
        // Same decode path as the download, but from a bundled TextAsset.
        string ipStr = extract(Resources.Load<TextAsset>("csv2.jsonbin").bytes);
        _configService.SetCsvConfig(ipStr);
        // MonoBehaviour.Invoke calls by method name after a delay in seconds, here one second.
        Invoke(nameof(OnCsvLoaded), 1);
    }



    /// <summary>
    /// Decodes an LZMA stream: 5 bytes of decoder properties, then an 8-byte uncompressed length,
    /// then compressed data. For a 1000-byte input, 13 header bytes leave 987 compressed bytes.
    /// </summary>
    public static string extract(byte[] ipBin)
    {
        MemoryStream ipMs = new MemoryStream(ipBin);
        MemoryStream msDecoded = new MemoryStream();

        // read the encoder properties
        Decoder lzmaDec = new Decoder();
        byte[] props = new byte[5];
        ipMs.Read(props, 0, props.Length);
        lzmaDec.SetDecoderProperties(props);

        //Read the decompressed file size.
        byte[] fileLengthBytes = new byte[8];
        ipMs.Read(fileLengthBytes, 0, 8);
        // BitConverter uses the machine's byte order, which is little-endian on the usual Unity
        // targets.
        long fileLength = System.BitConverter.ToInt64(fileLengthBytes, 0);
        Debug.Log("GameController/305fileLen=" + fileLength + "  compressed=" + ipBin.Length);

        // decompress
        lzmaDec.Code(ipMs, msDecoded, ipMs.Length, fileLength, null);
        msDecoded.Flush();
        // The decoder leaves the position at the end, so the stream is rewound before the reader
        // reads it.
        msDecoded.Seek(0, SeekOrigin.Begin);
        ipMs.Close();

        //convert memoryStream to txt
        StreamReader sr = new StreamReader(msDecoded);

        // StreamReader decodes the bytes as UTF-8 by default, honouring a byte-order mark if there
        // is one.
        string txt = sr.ReadToEnd();
        msDecoded.Close();
        sr.Close();
        return txt;
    }

    /// <summary>
    /// Read by Update to decide whether to queue a system pass; set in UserRequestBattle and
    /// cleared in EndBattle.
    /// </summary>
    public bool IsBattle;

    /// <summary>
    /// Assigned in the Inspector; battle start, DotsRequestBattle and HeroController use it to move
    /// the camera.
    /// </summary>
    public MainCamController MainCamController;
}
