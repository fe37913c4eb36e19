/*
 * A FairyGUI story dialogue panel. ShowText sets the speaker text, background and side, then
 * starts repeating timers that reveal the text one character at a time through TypingEffect. It
 * also plays a second field one newline-separated line at a time, reporting each line index to
 * _oneLineCb. When typing ends in auto mode, or when the player taps after typing ends, the _cb
 * callback from AddTypingEffectCb advances the story. ShowSelect turns an option string into
 * buttons, ShowInScene types a title and fires its callback a second later, and a virtual list
 * shows the lines played so far. ConstructFromXML must run first, because every other method uses
 * the children it looks up.
 */
using System;
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;

public class StoryWidgetTalk : GComponent
{
    /// <summary>
    /// Values are the page indexes of the CTalkHistory controller: 0 hides the history panel and 1
    /// shows it.
    /// </summary>
    private enum ECTalkHistory
    {
        EHide = 0,
        EShow = 1,
    }

    private GLoader _ImgBg;
    private GTextField _TxtTalk;
    private GTextField _TxtHideTalk;
    private GTextField _TxtTitle;
    private GTextField _TxtInTitle;

    private TypingEffect _txtEffTalk;
    private TypingEffect _txtEffHideTalk;
    private TypingEffect _txtEffSceneInTitle;

    private GButton _BtnChangeCb;
    private GButton _BtnClose;
    private GGroup _GroupTitle;
    private GList _ListSelect;

    private Controller _CState;
    private GComponent _WidgetTalk;
    private GComponent _WidgeTalkHistory;

    private Controller _CTalkHistory;

    private GList _WidgetListHistory;

    private Transition _EffTalk;
    private Transition _EffShake;
    private Transition _EffTalkTitle;
    private Controller _CPos;
    private GComponent _GroupMenu;

    private GButton _BtnSkip;
    private GButton _BtnAutoPlay;
    private GButton _BtnTalkHistory;
    private GButton _BtnHideUI;
    
    /// <summary>
    /// Lines of the current talk split on '\n'. _talkListIdx is the index of the next line to show,
    /// not the one on screen.
    /// </summary>
    private string[] _hideTalkList;
    /// <summary>
    /// Full text of the current talk, used to complete it at once when the player taps during
    /// typing.
    /// </summary>
    private string _nowTalkStrAll;
    
    private int _talkListIdx = 0;
    /// <summary>
    /// Entry transitions replay only when the speaker side differs from this value or the widget is
    /// hidden.
    /// </summary>
    private ChatPos _lastChatPos;
    private Action _sceneInFinishCb;
    
    private Action _cb;
    private Action<int> _oneLineCb;

    private bool _bIsAutoCb;

    /// <summary>
    /// Entries rendered by the history list, looked up by row index in OnItemHistroyRender.
    /// </summary>
    private List<TalkDetailSt> ListHasPlay;

    /// <summary>
    /// 设置字体加速
    /// </summary>
    private bool isFaster = false;
    
    //普通状态
    private float _TxtNowPlayTime = .1f;
    /// <summary>
    /// Timer interval per revealed character: 0.1 s normally, 0.01 s while the tap area is
    /// long-pressed, so ten times as fast.
    /// </summary>
    private float _TxtNormalPlayTime = .1f;
    private float _TxtFasterPlayTime = .01f;

    /// <summary>
    /// Page indexes of the CState controller, selected to switch between talk, option choice, scene
    /// title and nothing shown.
    /// </summary>
    private int StateTalk = 0;
    private int StateAlertSelect = 1;

    private int StateInScene = 2;
    private int StateNone = 3;

    public StoryWidgetTalk()
    {
    }

    public override void ConstructFromXML(FairyGUI.Utils.XML cxml)
    {
        base.ConstructFromXML(cxml);
        // Children are found by their names in the UI package, so those names must match the ones
        // set in the editor.
        _WidgetTalk = this.GetChild("WidgetTalk").asCom;
        _ImgBg = _WidgetTalk.GetChild("ImgBg").asLoader;
        _TxtTalk = _WidgetTalk.GetChild("TxtTalk").asTextField;
        _TxtTitle = _WidgetTalk.GetChild("TxtTitle").asTextField;
        _TxtHideTalk = _WidgetTalk.GetChild("TxtHideTalk").asTextField;
        _GroupTitle = _WidgetTalk.GetChild("GroupTitle").asGroup;
        _EffTalkTitle = _WidgetTalk.GetTransition("EffTitle");
        _CPos = _WidgetTalk.GetController("CPos");

        _BtnChangeCb = this.GetChild("BtnChangeCb").asButton;
        
       
        _CTalkHistory = GetController("CTalkHistory");
        
        
        //Talk历史记录相关
        _WidgeTalkHistory = this.GetChild("WidgeTalkHistory").asCom;
        _WidgeTalkHistory.GetChild("BtnClose").asButton.onClick.Set(OnTalkHistoryClose);
        _WidgetListHistory = _WidgeTalkHistory.GetChild("ListHistroy").asList;
        // Virtual mode creates rows only for visible items; OnItemHistroyRender fills each row by
        // index when it scrolls in.
        _WidgetListHistory.SetVirtual();
        _WidgetListHistory.itemRenderer = OnItemHistroyRender;
        
        _GroupMenu = GetChild("GroupMenu").asCom;
        _BtnSkip = _GroupMenu.GetChild("BtnSkip").asButton;
        _BtnAutoPlay = _GroupMenu.GetChild("BtnAutoPlay").asButton;
        _BtnTalkHistory = _GroupMenu.GetChild("BtnTalkHistory").asButton;
        _BtnHideUI = _GroupMenu.GetChild("BtnHideUI").asButton;
        
        _BtnSkip.onClick.Set(OnClickFinish);
        _BtnAutoPlay.onClick.Set(OnBtnAutoplayClick);
        _BtnTalkHistory.onClick.Set(OnOpenTalkHistoryClick);
        _BtnHideUI.onClick.Set(OnBtnHideUIClick);
        
        LongPressGesture _TalkChangeCbGesture = new LongPressGesture(_BtnChangeCb);
        // After a one-second hold, onAction fires every 0.05 s; OnViewLongPress guards with
        // isFaster so the timer is restarted only once per hold.
        _TalkChangeCbGesture.trigger = 1f;
        _TalkChangeCbGesture.interval = 0.05f;
        _TalkChangeCbGesture.onAction.Set(OnViewLongPress);
        _TalkChangeCbGesture.onEnd.Set(OnViewLongPressEnd);

        _BtnChangeCb.onClick.Set(OnClickCb);
        _BtnClose = this.GetChild("BtnClose").asButton;
        _BtnClose.onClick.Set(OnClickFinish);
        _ListSelect = this.GetChild("ListSelect").asList;
        _TxtInTitle = this.GetChild("TxtInTitle").asTextField;
        _CState = this.GetController("CState");

        _EffTalk = this.GetTransition("EffTalk");
        _EffShake = this.GetTransition("EffShake");

        _CState.selectedIndex = StateNone;
        
        if (Singleton<CacheMgr>.Instance.Role.IsInGuide())
        {
        }
            
        _txtEffTalk = null;
        _txtEffHideTalk = null;
        // _txtEffTalk is created lazily in ShowText and only in play mode; PrintText checks it for
        // null.
        ListHasPlay = new List<TalkDetailSt>();
    }

    public void AddHasPlayTalkDetail(TalkDetailSt detail)
    {
        ListHasPlay.Add(detail);
        // Refresh only while history is open; OnOpenTalkHistoryClick refreshes it anyway when the
        // panel is opened.
        if (_CTalkHistory.selectedIndex == (int)ECTalkHistory.EShow)
        {
            UpdateHistory();
        }
    }

    public void ClearHasPlayTalkDetail()
    {
        ListHasPlay.Clear();
    }

    void ResettingTxtEffect()
    {
        Debug.Log("_TxtNowPlayTime:" + _TxtNowPlayTime);
        // Removing before adding restarts the repeating timer with the new _TxtNowPlayTime. Repeat
        // count 0 keeps it firing until PrintText removes it.
        Timers.inst.Remove(PrintText);
        Timers.inst.Add(_TxtNowPlayTime, 0, PrintText);
    }

    void OnViewLongPress()
    {
        if (!isFaster)
        {
            isFaster = true;
            _TxtNowPlayTime = _TxtFasterPlayTime;
            ResettingTxtEffect();          
        }

    }

    void OnViewLongPressEnd()
    {
        Debug.Log("***");
        isFaster = false;
        _TxtNowPlayTime = _TxtNormalPlayTime;
        ResettingTxtEffect();
    }

    void OnClickCb()
    {
        // The first tap after the menu was hidden only brings the menu back and does not advance
        // the talk.
        if (!_GroupMenu.visible)
        {
            _GroupMenu.visible = true;
            return;
        }

        if (_txtEffTalk != null && _WidgetTalk.visible)
        {
            // Print() returning true means characters were still left, so the tap completes the
            // text at once. A false return means typing had ended, so the tap advances through
            // _cb.
            if (_txtEffTalk.Print())
            {
                _txtEffTalk.Cancel();
                _TxtTalk.text = _nowTalkStrAll;
            }
            else
            {
                _cb?.Invoke();
            }
        }
    }

    /// <summary>
    /// 按钮隐藏UI点击
    /// </summary>
    /// <param name="context"></param>
    private void OnBtnHideUIClick(EventContext context)
    {
        // Setting the count to 0 empties the virtual history rows; a tap on BtnChangeCb shows the
        // menu again.
        _WidgetListHistory.numItems = 0;
        _GroupMenu.visible = false;
    }

    /// <summary>
    /// 按钮历史记录点击
    /// </summary>
    /// <param name="context"></param>
    private void OnOpenTalkHistoryClick(EventContext context)
    {
        UpdateHistory();
        _CTalkHistory.selectedIndex = (int) ECTalkHistory.EShow;
    }

    private void UpdateHistory()
    {
        _WidgetListHistory.numItems = ListHasPlay.Count;
        // Scrolls so the newest entry, at the end of the list, is in view.
        _WidgetListHistory.ScrollToView(_WidgetListHistory.numItems - 1);
    }

    /// <summary>
    /// 按钮自动对话
    /// </summary>
    /// <param name="context"></param>
    private void OnBtnAutoplayClick(EventContext context)
    {
        _bIsAutoCb = !_bIsAutoCb;
        
        string _Str1 = Singleton<UIFuncMgr>.Instance.GetLangByName("autoplay");
        string _Str2 = Singleton<UIFuncMgr>.Instance.GetLangByName("manualplay");
        // While auto mode is on, the button shows the "manualplay" entry; otherwise it shows
        // "autoplay".
        _BtnAutoPlay.title = _bIsAutoCb? _Str2: _Str1;

        if (_bIsAutoCb)
        {
            // A direct call advances the effect by one tick. If typing had already ended, this
            // invokes _cb at once, so switching to auto mode advances immediately.
            PrintText(null);
        }
    }

    private void OnTalkHistoryClose()
    {
        _CTalkHistory.selectedIndex = (int) ECTalkHistory.EHide;
    }
    
    private void OnItemHistroyRender(int index, GObject item)
    {
        if (ListHasPlay.Count == 0)
        {
            return;
        }
        
        GComponent _GCHead = item.asCom;
        TalkDetailSt detail = ListHasPlay[index];
        
        // A title of "0" means the entry has no speaker name, so the name field is left empty.
        _GCHead.GetChild("TxtName").text = detail.title != "0" ? Singleton<UIFuncMgr>.Instance.GetLangByHashCode(detail.title) : "";

        int idx = index + 1;
        // Head numbers cycle from 1 to 8: index 7 gives idx 8, index 8 gives idx 9 and then (9 -
        // 1) % 8 + 1 = 1, and index 12 gives 5, so the icon becomes "playHead_1005".
        if (idx > 8)
        {
            idx = (idx - 1) % 8 + 1;
        }
        _GCHead.GetChild("WidgetHead").icon = UIPackage.GetItemURL("ACom_Icon", "playHead_100" + idx);

        _GCHead.GetChild("TxtTalkInfo").text = Singleton<UIFuncMgr>.Instance.GetLangByHashCode(detail.talk);

        // Set replaces any earlier handler, so recycled rows do not stack click handlers.
        _GCHead.GetChild("BtnSound").onClick.Set(() =>
        {
            Debug.Log("播放音效" + index);
        });
    }

    private void OnClickFinish()
    {
        // 不是新手指引直接退出
        if (Singleton<ModuleMgr>.Instance.NewbieAuto.Finished)
        {
            Singleton<ModuleMgr>.Instance.NormalStory.QuitTalk();
        }
        else
        {
            GameLuaCaller.FinishAllNewbie();
        }
    }

    private void OnClickBack()
    {
        Singleton<ModuleMgr>.Instance.NormalStory.DoBackOne();
    }

    public void HideTalk()
    {
        _WidgetTalk.visible = false;
    }

    private string GetBgUrl(TalkBackGroud bgType, ChatPos chatPos)
    {
        string url;
        // Head, Fetter and Heart share one image for every side, named "Bg_" plus the enum value.
        // Other types add the side, as "Bg_" + (int)bgType + "_" + (int)chatPos.
        if (bgType == TalkBackGroud.Head || bgType == TalkBackGroud.Fetter
                                         || bgType == TalkBackGroud.Heart)
        {
            url = "Bg_" + (int)bgType;
        }
        else
        {
            url = "Bg_" + (int)bgType + "_" + (int)chatPos;
        }
        return UIPackage.GetItemURL("Story", url);
    }

    /// <summary>
    /// cb advances the story, oneLineCb receives the index of each hidden-text line as it starts,
    /// and isAuto sets whether typing end calls cb by itself.
    /// </summary>
    public void AddTypingEffectCb(Action cb, Action<int> oneLineCb, bool isAuto)
    {
        _cb = cb;
        _oneLineCb = oneLineCb;
        _bIsAutoCb = isAuto;
    }

    public void ShowSelect(string str, Action<int> clickCb)
    {
        // An option string of "0" or empty means there is nothing to choose, and the current state
        // is kept.
        if (string.IsNullOrEmpty(str) || str == "0")
        {
            return;
        }

        string[] options = str.Split('|');
        if (options == null || options.Length == 0)
        {
            return;
        }

        _CState.selectedIndex = StateAlertSelect;
        _ListSelect.RemoveChildrenToPool();

        for (int i = 0; i < options.Length; ++i)
        {
            // Options use the format "label:value|label:value": "A:1|B:2" makes two buttons that
            // call clickCb(1) and clickCb(2). Entries without exactly one colon are skipped, and
            // the value is parsed only when the button is clicked.
            string[] btnOpt = options[i].Split(':');
            if (btnOpt.Length != 2)
            {
                continue;
            }

            GButton btn = _ListSelect.AddItemFromPool() as GButton;
            // Labels are looked up through Lua only in play mode with Lua ready; otherwise the raw
            // text is shown.
            btn.title = (Application.isPlaying && LuaMgr.Inited) ? Singleton<LuaMgr>.Instance.GetLan(btnOpt[0], null) : btnOpt[0];
            btn.onClick.Set(() =>
            {
                clickCb(Int32.Parse(btnOpt[1]));
                _CState.selectedIndex = StateTalk;
            });
        }

        // The size comes from the number of options before skipping, not from the number of
        // buttons added.
        _ListSelect.ResizeToFit(options.Length);
    }

    public void ShowText(string title, string talk, TalkBackGroud bgType, ChatPos chatPos)
    {
        if (_lastChatPos != chatPos || !_WidgetTalk.visible)
        {
            _WidgetTalk.visible = true;
            _EffTalk.Play();
            _EffTalkTitle.Play();
        }

        // CPos pages: Left is 0, Center is 1, Right is 2, and any other side is 3.
        if (chatPos == ChatPos.Left)
        {
            _CPos.selectedIndex = 0;
        }
        else if (chatPos == ChatPos.Center)
        {
            _CPos.selectedIndex = 1;
        }
        else if (chatPos == ChatPos.Right)
        {
            _CPos.selectedIndex = 2;
        }
        else
        {
            _CPos.selectedIndex = 3;
        }
        
        _lastChatPos = chatPos;
        _CState.selectedIndex = StateTalk;

        string talkStr;
        // Text is treated as a language key only in play mode with Lua ready; in the editor the
        // raw string is shown.
        if (Application.isPlaying && LuaMgr.Inited)
        {
            talkStr = Singleton<UIFuncMgr>.Instance.GetLangByHashCode(talk);
        }
        else
        {
            talkStr = talk;
        }
        _nowTalkStrAll = talkStr;

        _TxtTalk.text = talkStr;
        
        this._TxtTitle.text = (Application.isPlaying && LuaMgr.Inited) 
            ? Singleton<UIFuncMgr>.Instance.GetLangByHashCode(title) : title;
       
        _ImgBg.url = GetBgUrl(bgType, chatPos);
        // A title of "0" hides the whole title group.
        _GroupTitle.visible = title != "0";
        // Typing effects and timers run only in play mode; outside it the full text stays visible
        // as set above.
        if (Application.isPlaying)
        {
            if (_txtEffTalk == null)
            {
                _txtEffTalk = new TypingEffect(_TxtTalk);
            }
            _txtEffTalk.Start();
            Timers.inst.Add(_TxtNowPlayTime, 0, PrintText);
            
            if (_txtEffHideTalk == null)
            {
                _txtEffHideTalk = new TypingEffect(_TxtHideTalk);
            }
            Timers.inst.Add(_TxtNowPlayTime, 0, PrintHideText);
        }

        // The first line is shown immediately. For "a\nb", "a" is shown and reported as index 0,
        // and _talkListIdx becomes 1.
        _hideTalkList = talkStr.Split('\n');
        _talkListIdx = 0;
        ShowHideTalkLine();
    }

    /// <summary>
    /// 显示时空之外文字
    /// </summary>
    /// <param name="title"></param>
    /// <param name="finishCb"></param>
    public void ShowInScene(string title, Action finishCb)
    {
        _sceneInFinishCb = finishCb;
        _CState.selectedIndex = StateInScene;
        if (Application.isPlaying && LuaMgr.Inited)
        {
            _TxtInTitle.text = Singleton<UIFuncMgr>.Instance.GetLangByHashCode(title);
        }
        else
        {
            _TxtInTitle.text = title;
        }
        
        if (_txtEffSceneInTitle == null)
        {
            _txtEffSceneInTitle = new TypingEffect(_TxtInTitle);
        }
        _txtEffSceneInTitle.Start();
        // Uses a fixed 0.1 s interval, so the long-press speed-up does not affect this title.
        Timers.inst.Add(0.1f, 0, PrintSceneInText);
    }

    void ShowHideTalkLine()
    {
        if (_hideTalkList != null && _hideTalkList.Length > 0)
        {
            _TxtHideTalk.text = _hideTalkList[_talkListIdx];
            if (Application.isPlaying)
            {
                // Guarded like ShowText, because _txtEffHideTalk is created only in play mode.
                _txtEffHideTalk.Start();
            }
            _oneLineCb?.Invoke(_talkListIdx);
            _talkListIdx++;
        }
    }


    void PrintText(System.Object param)
    {
        if (_txtEffTalk == null)
        {
            Timers.inst.Remove(PrintText);
            return;
        }
        if (!_txtEffTalk.Print())
        {
            // The timer stops once typing ends; only auto mode then advances through _cb.
            Timers.inst.Remove(PrintText);
            if (_bIsAutoCb)
            {            
                _cb?.Invoke();
            }
        }
    }

    void PrintHideText(System.Object param)
    {
        if (!_txtEffHideTalk.Print())
        {
            // Moves to the next line when the current one ends. With two lines, _talkListIdx is 1
            // after the first, so the second starts; after it, 2 is not below 2 and the timer is
            // removed.
            if (_hideTalkList != null && _hideTalkList.Length > _talkListIdx)
            {
                ShowHideTalkLine();
            }
            else
            {
                Timers.inst.Remove(PrintHideText);
            }
        }
    }

    void PrintSceneInText(object param)
    {
        if (!_txtEffSceneInTitle.Print())
        {
            Timers.inst.Remove(PrintSceneInText);
            // A repeat count of 1 makes this a one-shot timer, so the finish callback fires once,
            // one second after the title is fully typed.
            Timers.inst.Add(1.0f, 1, (a) =>
            {
                _sceneInFinishCb?.Invoke();
            });
        }
    }

    public void ShakeTalk()
    {
        _EffShake?.Play();
    }
    
    public override void Dispose()
    {
        _sceneInFinishCb = null;
        _cb = null;
        _oneLineCb = null;
        _sceneInFinishCb = null;
        
        // All three repeating timers are removed before disposal, so none of them calls into this
        // component afterwards.
        Timers.inst.Remove(PrintText);
        Timers.inst.Remove(PrintHideText);
        Timers.inst.Remove(PrintSceneInText);
        base.Dispose();
    }
}
