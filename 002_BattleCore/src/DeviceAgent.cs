using UnityEngine;
using System.Collections;

#if UNITY_IOS
#endif
public class DeviceAgent : MonoBehaviour {
    private GUIStyle m_style;
    float m_timeLeft = 1;
    int m_frameCount = 0;
    int m_fps = 0;

    ScreenOrientation m_orientation;

    int m_escapeTimes = 0;

    bool m_isiPhoneX = false;

    int m_fontSizeMultiplier = 4;

    static DeviceAgent _instance = null;

    private Color m_redColor = new Color(247 / 255f, 100 / 255f, 43 / 255f,1);
    private Color m_yellowColor = new Color(237 / 255f, 196 / 255f, 20 / 255f, 1);
    private Color m_greenColor = new Color(65 / 255f, 154 / 255f, 20 / 255f,1);

    /// <summary>
    /// 耗时系统初始化，首次使用时创建
    /// </summary>
    private DeviceQuality m_deviceQuality;
    private DeviceQuality deviceQuality
    {
        get
        {
            if (m_deviceQuality == null)
            {
                m_deviceQuality = new DeviceQuality();
            }

            return m_deviceQuality;
        }
    }


    /// <summary>
    /// 获取当前机型等级
    /// </summary>
    /// <returns></returns>
    public QualityEnum GetCurrentQuality() {
        return deviceQuality.m_currentQuality;
    }

    public void RegisterAction(System.Action<QualityEnum> aAction)
    {
        deviceQuality.RegisterAction(aAction);
    }
    
    public void UnRegisterAction(System.Action<QualityEnum> aAction)
    {
        deviceQuality.UnRegisterAction(aAction);
    }

    public void IncreaseQuality()
    {
        if (deviceQuality.m_currentQuality == QualityEnum.High)
        {
            deviceQuality.ChangeQuality(QualityEnum.Middle);
        }
        else
        {
            deviceQuality.ChangeQuality(QualityEnum.Low);
        }
    }

    public void ChangeQuality(QualityEnum quality)
    {
        deviceQuality.ChangeQuality(quality);
    }



    public static DeviceAgent Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<DeviceAgent>();
            }
            return _instance;
        }
    }

    public void EnableBattleNormal()
    {
        Shader.DisableKeyword("NoNormal");
        Shader.EnableKeyword("Normal");
    }

    public void DissableEnableBattleNormal()
    {
        Shader.DisableKeyword("Normal");
        Shader.EnableKeyword("NoNormal");
    }

    void Awake()
    {
    }
    // Use this for initialization
    void Start () {
        m_orientation = ScreenOrientation.LandscapeLeft;
        Screen.orientation = ScreenOrientation.AutoRotation;
        Screen.autorotateToLandscapeLeft = true;//是否允许朝头部在左侧的方向自动重定向屏幕
        Screen.autorotateToLandscapeRight = true;//同上，头部在右侧
        Screen.autorotateToPortrait = false;
        Screen.autorotateToPortraitUpsideDown = false;
        m_escapeTimes = 0;
        m_isiPhoneX = IsiPhoneX();
        //获取设备系统信息
        GetSystemInfo();
        Application.lowMemory += LowMemoryCallback;
        //========
        m_style = new GUIStyle();
        m_style.fontSize = Screen.height * m_fontSizeMultiplier / 100;
    }

    private void GetAndroidKetOfBack()
    {
        //默认为 监听 手机返回键
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            m_escapeTimes += 1;
            StartCoroutine("ResetTimes");
            if (m_escapeTimes > 1)
            {
                //调用 Unity弹出退出安全框 
                PopupExitMessage();
            }
            else
            {
                AndroidUIBackSpace();
            }
        }
    }

    IEnumerator ResetTimes()
    {
        yield return new WaitForSeconds(2f);
        m_escapeTimes = 0;
    }

    // Update is called once per frame
    void Update() {
        //计算fps
        CalculateFPS(Time.deltaTime);
        GetAndroidKetOfBack();
    }

    void OnGUI()
    {
        int fontSize = Screen.height * m_fontSizeMultiplier / 100;
        var fpsArea = new Rect(0, 0, Screen.width, fontSize);

        m_style.normal.textColor = m_redColor;
        m_style.alignment = TextAnchor.MiddleRight;
        fontSize = Screen.height * m_fontSizeMultiplier / 100;
        fpsArea = new Rect(0, 0, Screen.width, fontSize);
        m_style.alignment = TextAnchor.UpperCenter;
        if (m_fps > 0)
        {

            string fpsLabel = "FPS:" + m_fps;
            if (m_fps <= 20)
            {
                m_style.normal.textColor = m_redColor;
                GUI.Label(fpsArea, fpsLabel, m_style);
            }
            else if (m_fps <= 25)
            {
                m_style.normal.textColor = m_yellowColor;
                GUI.Label(fpsArea, fpsLabel, m_style);
            }
            else
            {
                m_style.normal.textColor = m_greenColor;
                GUI.Label(fpsArea, fpsLabel, m_style);
            }
        }
    }

    /// <summary>
    /// 计算FPS
    /// </summary>
    /// <param name="deltaTime"></param>
    void CalculateFPS(float deltaTime)
    {
        m_timeLeft -= deltaTime;
        if (m_timeLeft < 0)
        {
            m_fps = m_frameCount;
            m_frameCount = 0;
            m_timeLeft = 1;
        }
        else
        {
            m_frameCount++;
        }
    }

    #region---处理刘海屏
    bool IsiPhoneX()
    {
        //获取设备型号
        string iPhoneModel = SystemInfo.deviceModel.ToLower();
        if (iPhoneModel.Contains("iphone10.3") || iPhoneModel.Contains("iphone10.6"))
        {
            return true;
        }
        return false;
    }
    #endregion

    //退出应用
    public void PopupExitMessage()
    {
        Application.Quit();
    }

    private void AndroidUIBackSpace()
    {
    }

    void OnApplicationQuit()
    {
    }

/** 获取系统信息
    设备信息分类
    CPU处理核数
    处理器类型/速度(MHz)/内存(MB)
    内存大小(Mb)
    显卡设备类型
    是否支持GPU Instancing
    支持最大图片尺寸*/
    void GetSystemInfo()
    {
        Debug.Log("CPU处理核数->" + SystemInfo.processorCount + " | CPU Type->" + SystemInfo.processorType
        + " | CPU MHz->" + SystemInfo.processorFrequency + " | 内存大小->" + SystemInfo.systemMemorySize
        + " | 显卡设备类型->" + SystemInfo.graphicsDeviceType + " | GPUInstancing->" + SystemInfo.supportsInstancing
        + " | 支持最大图片尺寸->" + SystemInfo.maxTextureSize
        );
    }



    /// <summary>
    /// 内存警告回调
    /// </summary>
    void LowMemoryCallback()
    {
    }

    /// <summary>
    /// 执行GM命令
    /// </summary>
    /// <param name="command"></param>
    public void OnSendGMCommand(string command)
    {
    }
}
