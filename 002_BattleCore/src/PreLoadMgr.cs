/*
 * Runs first-time setup once and drives the config load through QueueLoadMgr, reporting progress
 * and unsubscribing on completion.
 */
using UnityEngine;
using FairyGUI;
using ElsaNo;

public class PreloadMgr : Singleton<PreloadMgr>
{
    public bool IsInit = false;

    public void Init()
    {
        // Only the first Init call reaches OnUpdateComplete; IsInit stays true afterwards.
        if(!IsInit)
            OnUpdateComplete();
        else
        {
        }
        IsInit = true;
    }


    /// <summary>
    /// 登陆热更新完成后回调
    /// </summary>
    void OnUpdateComplete()
    {
    }


    void OnLoadLoadingPanelDone()
    {
    }

    public void OnResourceInit()
    {       
    }

    void LoadConfig()
    {
        Singleton<InnerCityResMgr>.Instance.AddLoadInnerCityAtlasTasks2Queue();

        // Handlers must be attached before StartLoad, which reports (0, total) at once and, for an
        // empty queue, fires completion inside the call.
        Singleton<QueueLoadMgr>.Instance.onLoadConfigDoneSingle += LoadConfigDoneSingle;
        Singleton<QueueLoadMgr>.Instance.onLoadConfigDoneComplete += LoadConfigDoneComplete;
        Singleton<QueueLoadMgr>.Instance.StartLoad();       
    }

    void LoadConfigDoneSingle(int doneCount,int totalCount)
    {
    }

    void LoadConfigDoneComplete()
    {
        Debug.LogFormat("已加载完成");

        Singleton<QueueLoadMgr>.Instance.onLoadConfigDoneSingle -= LoadConfigDoneSingle;
        Singleton<QueueLoadMgr>.Instance.onLoadConfigDoneComplete -= LoadConfigDoneComplete;
    }
}
