/*
 * Turns Unity's pause and focus callbacks into one BackgroundSwitch event, raised only while the
 * game state is InGame. Both flags are stored and checked together after either one changes.
 * Paused and unfocused sends true, unpaused and focused sends false, and a mixed state between the
 * two callbacks sends nothing.
 */
using GameFramework.EventSystem;
using UnityEngine;

public class DeviceOperatMgr : MonoBehaviour
{
    private bool _appPause;
    private bool _appFocus;
    
    void Start()
    {
        _appPause = false;
        _appFocus = true;
    }
    
    void OnApplicationPause(bool pause)
    {
        Debug.LogFormat( "[OnApplicationPause]{0},{1}",pause, System.DateTime.Now);
        _appPause = pause;
        OnApplicationFrontAndBackSwitchover();
    }

    void OnApplicationFocus(bool focus)
    {
        _appFocus = focus;
        OnApplicationFrontAndBackSwitchover();
    }

    /// <summary>
    /// 前后台切换处理
    /// </summary>
    void OnApplicationFrontAndBackSwitchover()
    {
        if (_appPause && !_appFocus)
        {
            Debug.Log("进入后台！");
            if (Singleton<GameMgr>.Instance.CurGameState == GameState.InGame)
            {
                Singleton<GameEventMgr>.Instance.TriggerEvent(GameEventType.BackgroundSwitch,true);
            }
        }
        else if (!_appPause && _appFocus)
        {
            Debug.Log("退出后台！");
            if (Singleton<GameMgr>.Instance.CurGameState == GameState.InGame)
            {
                Singleton<GameEventMgr>.Instance.TriggerEvent(GameEventType.BackgroundSwitch,false);
            }
        }
    }
}
