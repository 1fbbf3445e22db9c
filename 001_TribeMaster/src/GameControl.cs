/*
 * Unity singleton that owns the game-wide managers and switches between four top-level panels.
 * Awake sets Instance, initializes ConfManager, builds every manager and only then calls each
 * Init, so all managers exist before any Init runs. Start plays music and opens the start view.
 * ChangeView shows one panel and passes args to that view's manager: Create expects a boxed int,
 * Stage a Hashtable for a saved game or BornData for a new one, and Ending a Hashtable. The class
 * also builds share requests and a login query.
 */
using System.Text;
using TribeMaster.Conf;
using UnityEngine;
using UnityEngine.Events;

public class GameControl : MonoBehaviour
{
    public static GameControl Instance;
    public GameObject StartPanel;
    public GameObject CreatePanel;
    public GameObject StagePanel;
    public GameObject EndingPanel;

    private GameMode _game_mode;
    private DataManager _data_manager;
    private BornManager _born_manager;
    private AchievManager _achiev_manager;
    private LegendManager _legend_manager;
    private OnfileManager _onfile_manager;
    private ActiveManager _active_manager;
    private CustomManager _custom_manager;
    private GuideManager _guide_manager;

    public GameMode GameMode { get { return _game_mode; } }
    public DataManager DataManager { get { return _data_manager; } }
    public BornManager BornManager { get { return _born_manager; } }
    public AchievManager AchievManager { get { return _achiev_manager; } }
    public LegendManager LegendManager { get { return _legend_manager; } }
    public OnfileManager OnfileManager { get { return _onfile_manager; } }
    public ActiveManager ActiveManager { get { return _active_manager; } }
    public CustomManager CustomManager { get { return _custom_manager; } }
    public GuideManager GuideManager { get { return _guide_manager; } }

    void Awake()
    {
        // Set before any manager is built, so code reached from Init can use GameControl.Instance.
        Instance = this;
        ConfManager.Instance.Init();
        // Stays None until SetMode is called; EventProducer reads it to filter triggers.
        _game_mode = GameMode.None;

        _data_manager = new DataManager();
        _born_manager = new BornManager(this);
        _achiev_manager = new AchievManager(this);
        _legend_manager = new LegendManager(this);
        _onfile_manager = new OnfileManager(this);
        _active_manager = new ActiveManager(this);
        _custom_manager = new CustomManager(this);
        _guide_manager = new GuideManager(this);

        _born_manager.Init();
        _achiev_manager.Init();
        _legend_manager.Init();
        _onfile_manager.Init();
        _active_manager.Init();
        _custom_manager.Init();
        _guide_manager.Init();
    }

    void Start()
    {
        SoundControl.Instance.OrderMusic();
        ChangeView(GameView.Start);
    }

    public void SetMode(GameMode mode)
    {
        _game_mode = mode;
    }

    public void ChangeView(GameView view, object args = null)
    {
        switch(view)
        {
            case GameView.Start:
                {
                    SetPanel(StartPanel);
                    break;
                }
            case GameView.Create:
                {
                    // Unboxing throws unless args is a boxed int.
                    int type = (int)args;
                    SetPanel(CreatePanel);
                    // delete old data
                    _data_manager.DeleteGame();
                    // BornManager builds the start data for the chosen type, and CreateManager
                    // begins from it.
                    CreateManager.Instance.Init(_born_manager.BuildData(type));

                    break;
                }
            case GameView.Stage:
                {
                    SetPanel(StagePanel);
                    // A Hashtable means a saved game; anything else is cast to BornData, and null
                    // passes through as a null BornData.
                    if(args is System.Collections.Hashtable)
                    {
                        StageManager.Instance.StartOld((System.Collections.Hashtable)args);
                    }
                    else
                    {
                        StageManager.Instance.StartNew((BornData)args);
                    }
                    break;
                }
            case GameView.Ending:
                {
                    SetPanel(EndingPanel);
                    // as gives null for any args that is not a Hashtable.
                    EndingManager.Instance.Init(args as System.Collections.Hashtable);
                    break;
                }
        }
    }

    public void StartShare(UnityEngine.Events.UnityAction sucs_event)
    {
        ConfManager manager = ConfManager.Instance;
        string img_path = ProjControl.Instance.IconPath;
        string title = manager.ShowInfos["ShareTitle"];
        string desc = manager.ShowInfos["ShareDesc"];
        // With no project icon, the configured ShareImage is used and the flag is false; otherwise
        // the icon path is passed with true.
        if(img_path == string.Empty)
        {
            img_path = manager.ShowInfos["ShareImage"];
            ShareControl.Instance.ShareImage(title, desc, img_path, false, sucs_event);
        }
        else
        {
            ShareControl.Instance.ShareImage(title, desc, img_path, true, sucs_event);
        }
    }

    private void SetPanel(GameObject panel)
    {
        // All four panels are hidden first so that only the requested panel stays active.
        StartPanel.SetActive(false);
        CreatePanel.SetActive(false);
        StagePanel.SetActive(false);
        EndingPanel.SetActive(false);
        panel.SetActive(true);
    }

    private void ServerLogin()
    {
        // Builds a GET query with fixed platform and game ids, the local IPv4 address and the
        // device's unique code.
        StringBuilder builder = new StringBuilder();
        builder.Append("http://game.example:8080/login.php");
        builder.Append("?plat_id=");
        builder.Append(1);

        builder.Append("&game_id=");
        builder.Append(10002);

        builder.Append("&login_ip=");
        builder.Append(NetworkTool.GetIPv4());

        builder.Append("&user_key=");
        builder.Append(DeviceTool.UniqueCode());

        NetworkTool.AsyncGet(this, builder.ToString(), LoginCallback);
    }

    private void LoginCallback(bool flag, string data)
    {
        if(flag)
        {
            try
            {
                // A decode failure, a missing code field or a non-numeric code is caught and only
                // logged.
                System.Collections.Hashtable obj = MiniJson.jsonDecode(data) as System.Collections.Hashtable;
                if(int.Parse(obj["code"].ToString()) == 0) return;
            }
            catch(System.Exception e)
            {
                Debug.LogError(e.Message);
            }
        }
    }
}
