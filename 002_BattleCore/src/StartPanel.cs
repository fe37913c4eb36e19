/*
 * Drives the startup screen shown while versions are checked and resources update. OnInit binds
 * child widgets from the FairyGUI component. AddRegister subscribes handlers to game events for
 * version text, progress text and progress value, and RemoveRegister removes each of those
 * subscriptions. Show resets the version controller to its initial page, and the GameInitComplete
 * event switches it to the enter-game page, where clicking the button closes the panel and starts
 * the game. OnInit must run before AddRegister, since the click handler is attached to a field
 * that OnInit fills.
 */
using FairyGUI;
using GameFramework.EventSystem;
using ElsaNo;
using UnityEngine;

/// <summary>
/// StartPanel
/// </summary>
public class StartPanel : UIBase
{
    /// <summary>
    /// Values serve as page indices of the CtrlCheckVersion controller: Init is 0 and EnterGame is
    /// 1.
    /// </summary>
    private enum CtrlCheckVersionState
    {
        Init,
        EnterGame
    }
    private GComponent _goComponent;
    private GButton _btnEnterGame;
    private Controller _ctrlCheckVersion;
    private GTextField _txtAppVer;
    private GTextField _txtResVer;
    private GProgressBar _progressUpdate;
    private GTextField _txtUncompress;
    private GTextField _txtProgress;

    public override void OnInit(GComponent gComp)
    {
        // A null component leaves every field null, so AddRegister would then fail when it reaches
        // the button.
        if (gComp == null)
            return;
        //设置窗体铺满全屏(FairyGUI的特性, 当UI设计分辨率大于实际屏幕分辨率时, 按照纵向铺满可视范围)
        gComp.MakeFullScreen();
        _goComponent = gComp;
        // Each as-cast gives null if the child is missing or of another type; only the progress
        // handlers guard against that.
        _txtResVer = _goComponent.GetChild("TxtResVer") as GTextField;
        _txtAppVer = _goComponent.GetChild("TxtAppVer") as GTextField;
        _txtUncompress = _goComponent.GetChild("TxtUncompress") as GTextField;
        _progressUpdate = _goComponent.GetChild("ProgressValue") as GProgressBar;
        _txtProgress = _goComponent.GetChild("TxtProgress") as GTextField;
        _ctrlCheckVersion = _goComponent.GetController("CtrlCheckVersion");
        _btnEnterGame = _goComponent.GetChild("BtnEnterGame") as GButton;
    }

    public override void AddRegister()
    {
        GameEventMgr.Instance.AddEvent(GameEventType.UpdateLocalResVer, OnUpdateLocalResVer);
        GameEventMgr.Instance.AddEvent<string>(GameEventType.UpdateProgressTxt, OnUpdateProgressTxt);
        GameEventMgr.Instance.AddEvent<float>(GameEventType.UpdateProgressValue, OnUpdateProgressValue);
        GameEventMgr.Instance.AddEvent(GameEventType.GameInitComplete, OnGameInitComplete);
        GameEventMgr.Instance.AddEvent(GameEventType.CompleteVerUpdate, OnCompleteVerUpdate);

        _btnEnterGame.onClick.Add(() =>
        {
            // The panel is closed before control is handed to the game manager.
            UIMgr.Instance.CloseUI(UIName.StartPanel);
            GameMgr.Instance.OnStartGame();
        });
    }

    public override void RemoveRegister()
    {
        GameEventMgr.Instance.RemoveEvent(GameEventType.UpdateLocalResVer, OnUpdateLocalResVer);
        GameEventMgr.Instance.RemoveEvent<string>(GameEventType.UpdateProgressTxt, OnUpdateProgressTxt);
        GameEventMgr.Instance.RemoveEvent<float>(GameEventType.UpdateProgressValue, OnUpdateProgressValue);
        GameEventMgr.Instance.RemoveEvent(GameEventType.GameInitComplete, OnGameInitComplete);
        GameEventMgr.Instance.RemoveEvent(GameEventType.CompleteVerUpdate, OnCompleteVerUpdate);

        // Clear removes every click listener on the button, not only the one added in AddRegister.
        _btnEnterGame.onClick.Clear();
    }

    public override void Show(object[] uiData)
    {
        // Each showing returns the controller to page 0, so the enter-game state stays hidden
        // until GameInitComplete fires again.
        _ctrlCheckVersion.selectedIndex = (int)CtrlCheckVersionState.Init;

    }

    /// <summary>
    /// 更新当前本地资源版本号
    /// </summary>
    private void OnUpdateLocalResVer()
    {
        Debug.LogFormat("更新当前本地资源版本号:{0}", BundleUpdate.localResVer);
        _txtAppVer.text = "App:v" + BundleUpdate.localAppVer;
        _txtResVer.text = "Res:v" + BundleUpdate.localResVer;
    }

    /// <summary>
    /// 更新进度显示文字
    /// </summary>
    private void OnUpdateProgressTxt(string progressData)
    {
        if (_txtUncompress != null && progressData != null)
        {
            _txtUncompress.text = progressData;
        }
    }

    /// <summary>
    /// 更新进度显示
    /// </summary>
    private void OnUpdateProgressValue(float progress)
    {
        if (_progressUpdate != null)
        {
            // Progress arrives as a fraction, for example 0.4567 becomes 45.67, set on the bar and
            // shown as "45.67%".
            var f = progress * 100;
            _progressUpdate.visible = true;
            _progressUpdate.value = f;
            _txtProgress.text = f.ToString("0.00") + '%';
        }
    }

    /// <summary>
    /// 游戏初始化成功
    /// </summary>
    private void OnGameInitComplete()
    {
        _ctrlCheckVersion.selectedIndex = (int)CtrlCheckVersionState.EnterGame;
    }

    /// <summary>
    ///  版本更新完成, 刷新版本号显示
    /// </summary>
    private void OnCompleteVerUpdate()
    {
        // Sets the same labels as OnUpdateLocalResVer, without the log line.
        _txtAppVer.text = "App:v" + BundleUpdate.localAppVer;
        _txtResVer.text = "Res:v" + BundleUpdate.localResVer;
    }

    /// <summary>
    /// 销毁资源引用
    /// </summary>
    public override void OnDispose()
    {
        // Only references are cleared here; event subscriptions are removed in RemoveRegister.
        _btnEnterGame = null;
        _ctrlCheckVersion = null;
        _txtAppVer = null;
        _txtResVer = null;
        _progressUpdate = null;
        _txtUncompress = null;
        _txtProgress = null;
        _goComponent = null;
    }
}
