/*
 * Bootstraps the game from a single persistent scene object. Start sets the sleep timeout and
 * frame rate, attaches the device, console and Poco helper components, and then, after a short
 * delay, hands control to the GameMgr singleton. From then on GameMgr receives every Update and
 * LateUpdate call forwarded from here.
 */
using UnityEngine;
using UnityEngine.UI;
using LunarConsolePlugin;
public class GameMain : MonoBehaviour
{
    public GameObject GoManagerRoot;
    static GameMain _instance;
    public string ServerAddress = string.Empty;
    public string ServerPort = string.Empty;
    public bool IsMSDK = false;
    public static Camera CurUICamera = null;
    public static GameMain Instance
    {
        get
        {

            // Looked up lazily with FindObjectOfType on first access, since Awake never assigns
            // the field; returns null while no GameMain exists in the scene.
            if (_instance == null)
            {
                _instance = FindObjectOfType<GameMain>();
            }
            return _instance;
        }
    }

    private void Awake()
    {
        // Keeps this object alive across scene loads, together with the Manager and Assistant
        // children created in Start.
        DontDestroyOnLoad(gameObject);
    }

    // Use this for initialization
    void Start()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        gameObject.AddComponent<DeviceOperatMgr>();

        SetTargetFrameRate();
        if (GoManagerRoot == null)
        {
            GoManagerRoot = new GameObject("Manager");
            GoManagerRoot.transform.SetParent(gameObject.transform);
        }

        GameObject assist_go = new GameObject("Assistant");
        assist_go.transform.SetParent(gameObject.transform);
        assist_go.AddComponent<DeviceAgent>();
        assist_go.AddComponent<LunarConsole>();

        Debugger.LogOpen = false;

        Debug.Log("FAIRYGUI_TEST open");

        assist_go.AddComponent<PocoManager>();

        // Defers GameMgr startup by 0.03 seconds, so Update and LateUpdate may already forward to
        // GameMgr for a frame or two before StartUp has run.
        Invoke("RealStart", 0.03f);
    }

    private void RealStart()
    {
        Debugger.LogFormat("Debug.isDebugBuild:{0},{1}", Debug.isDebugBuild, Application.persistentDataPath);

        Singleton<GameMgr>.Instance.StartUp();
    }

    // Update is called once per frame
    void Update()
    {
        Singleton<GameMgr>.Instance.OnUpdate();
    }

    private void LateUpdate()
    {
        Singleton<GameMgr>.Instance.OnLateUpdate();
    }

    /// <summary>
    /// 设置为30帧运行
    /// </summary>
    void SetTargetFrameRate()
    {
        int targetFrameRate = 30;
        string rate = PlayerPrefs.GetString("targetFrameRate");
        // The saved value maps to a rate: "0" gives 15 and "2" gives 60, while an empty or
        // unparsable string, or any other number such as "1" or "5", keeps 30.
        if (string.IsNullOrEmpty(rate))
        {
            targetFrameRate = 30;
        }
        else
        {
            int iTmp = 1;
            if (int.TryParse(rate, out iTmp))
            {
                if (iTmp == 0)
                {
                    targetFrameRate = 15;
                }
                else if (iTmp == 2)
                    targetFrameRate = 60;
            }
        }
        Application.targetFrameRate = targetFrameRate;
    }

    void OnApplicationQuit()
    {
        Debug.Log("OnApplicationQuit");
    }
}
