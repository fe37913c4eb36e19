/*
 * Drives a test scene. Start creates the timer singletons, sets FairyGUI scaling and initialises
 * Lua. Update ticks the timer, effect, entity and message managers with the frame delta, and an
 * on-screen elapsed timer runs after OnPlay.
 */
using FairyGUI;
using UnityEngine;

public class RoleFxMain : MonoBehaviour
{
    private bool show = false;

    float t = 0f;

    void Start()
    {
        MonoBehaviourSingleton<TimeScaleMgr>.CreateInstance();
        MonoBehaviourSingleton<ModelTimerMgr>.CreateInstance();
        // UI content is scaled from a 1334×750 design size and matched on width.
        GRoot.inst.SetContentScaleFactor(1334, 750, UIContentScaler.ScreenMatchMode.MatchWidth);
        Singleton<LuaMgr>.Instance.Init();
    }

    // Update is called once per frame
    void Update()
    {

        MonoBehaviourSingleton<ModelTimerMgr>.Instance.UpTimer(Time.deltaTime);
        Singleton<SpEffectMgr>.Instance.OnUpdate(Time.deltaTime);
        Singleton<BattleEntityFactory>.Instance.OnUpdate(Time.deltaTime);
        Singleton<EntityMessageDispatcher>.Instance.OnUpdate(Time.deltaTime);

        if (show)
        {
            t += Time.deltaTime;
        }
    }

    private void OnGUI()
    {
        if (show)
        {
            GUILayout.Label("经过时间: " + t.ToString(), GUILayout.Width(200));
        }
    }

    public void OnPlay()
    {
        show = true;
        t = 0f;
    }

    public void PlayHud(object pars)
    {
        string str = pars.ToString();
        string[] paras = str.Split('|');
        // Expects "hurtType|hp|x;y;z". For example, "1|250|0;1.5;0" gives 1, 250 and offset (0,
        // 1.5, 0); missing parts or bad numbers throw.
        int hurtType = int.Parse(paras[0]);
        int hp = int.Parse(paras[1]);
        string posstr = paras[2];
        paras = posstr.Split(';');
        Vector3 offset = new Vector3(float.Parse(paras[0]), float.Parse(paras[1]), float.Parse(paras[2]));
        Singleton<LuaMgr>.Instance.VoidCallFunc("CsBattleCallGame_TestHudHp", hurtType, hp, offset);
    }
}
