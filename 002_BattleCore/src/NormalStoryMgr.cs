/*
 * Plays a scripted story dialogue on a dedicated scene. PlayTalk builds the UI and scene prefab
 * once, then walks a talk's subsections, each with a background, a set of hero prefabs and an
 * ordered list of talk entries. Each entry runs its effect script in the start phase, then shows
 * its text. When the talk widget reports typing done, the entry runs the same script in the end
 * phase, whose completion moves on to the next entry. Scripts are split by '#' into steps run one
 * after another and by '&' into effects started together, with FinishEffect as the shared
 * continuation. All progress lives in PlayState, which PlayTalk replaces and Destroy sets to null.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using FairyGUI;
using Assets.Script.Load;
using game.main;

using Object = UnityEngine.Object;

/// <summary>
/// The playback methods read PlayState without a null check, so OnInit or PlayTalk must have
/// created it before any of them runs.
/// </summary>
public class NormalStoryMgr : BaseModule
{
    /// <summary>
    /// Separates an effect's function name from its parameter text, as in "shakeUI@1";
    /// isEndTalkEffect splits on the same '@' character written literally.
    /// </summary>
    public const char Mark = '@';

    /// <summary>
    /// Function names dispatched by DoPlayTalkEff; an effect whose name matches none of them is
    /// logged and counted as finished straight away.
    /// </summary>
    public const string ShowUI = "showUI";
    public const string ShakeUI = "shakeUI";
    public const string FadeIn = "fadeIn";
    public const string FadeOut = "fadeOut";
    public const string CameraFar = "cameraFar";
    public const string HeroJump = "heroJump";
    public const string CameraShake = "cameraShake";
    public const string HeroShake = "heroShake";
    public const string PlayEffect = "playEffect";
    public const string HeroMove = "heroMove";
    public const string HeroScale = "heroScale";
    public const string BgMove = "bgMove";
    public const string CallLater = "callLater";
    
    /// <summary>
    /// Phase numbers stored in PlayState.talkEffAround: an entry's script runs with TalkStart
    /// before its text and with TalkEnd after typing ends, and a subsection's opt script runs with
    /// TalkEnd. ShakeUI and isEndTalkEffect read an effect's first ':'-separated parameter as one
    /// of these numbers.
    /// </summary>
    public const int TalkStart = 1;
    public const int TalkEnd = 2;
    
    /// <summary>
    /// Holds all playback progress: talk, subsection, entry index, effect step index, phase and
    /// busy flags.
    /// </summary>
    private StoryPlayState PlayState;
    public StoryScriptEffect StoryEff;
    /// <summary>
    /// Key of the last effect step started, built by EffKey; DoPlayTalkEff ignores a second start
    /// of the same step, and DoPlayOneTalkDetail resets it so a new entry can run an identical
    /// step.
    /// </summary>
    private string _lastEffKey = null;
    
    private GameObject _storyGo;
    private GameObject _storyParentGo;
    private UIPanel _uiPanel;
    private Camera _storyCamera;
    private StoryWidgetTalk _talkWidget;
    private GameObject _bgGo;
    private SpriteRenderer _bg;
    private GameObject _effectGo;
    private GameObject _bubbleGo;

    /// <summary>
    /// Background name currently shown; ShowBackground skips reloading when a subsection names the
    /// same one, and Destroy clears it so the next story loads its background again.
    /// </summary>
    private string _nowBgUrl;
    public GComponent ScreenClickEffectRoot { get; private set; }

    public override void OnInit()
    {
        PlayState = new StoryPlayState();
    }

    /// <summary>
    /// Does nothing unless the scene prefab was loaded. Teardown runs in this order: touch effect
    /// off, widget disposed, scene and its "[Story]" parent destroyed, heroes and state dropped by
    /// Destroy, then the Lua side and the newbie guide are told the story ended.
    /// </summary>
    public void QuitTalk()
    {
        if (_storyGo)
        {
            MonoBehaviourSingleton<ScreenTouchEffect>.Instance.OnStoryStateChange(false);
            _talkWidget.Dispose();
            GameObject.Destroy(_storyGo);
            _storyGo = null;
            GameObject.Destroy(_storyParentGo);
            _storyParentGo = null;
            Destroy();
            Singleton<LuaMgr>.Instance.VoidCallFunc("QuitStoryTalk");
            //新手停止
            Singleton<ModuleMgr>.Instance.NewbieAuto.FinishStory();
            _talkWidget.ClearHasPlayTalkDetail();
        }
    }

    /// <summary>
    /// Drops references to scene parts and destroys the bubble and every hero object, both the
    /// loaded cache and the placed ones. With PlayState set to null, no playback method may run
    /// again until PlayTalk creates a new state.
    /// </summary>
    public void Destroy()
    {
        _storyCamera = null;
        _uiPanel = null;
        _bgGo = null;
        _bg = null;
        if (_bubbleGo != null)
        {
            GameObject.Destroy(_bubbleGo);
        }
        foreach (KeyValuePair<string, GameObject> pair in _dicHeroCache)
        {
            GameObject.Destroy(pair.Value);
        }
        foreach (KeyValuePair<int, GameObject> pair in _dicHeroGo)
        {
            GameObject.Destroy(pair.Value);
        }
        _dicHeroParent.Clear();
        _dicHeroCache.Clear();
        _dicHeroGo.Clear();
        StoryEff = null;
        _nowBgUrl = null;
        _effectGo = null;
        _bubbleGo = null;
        PlayState = null;
    }

    /// <summary>
    /// Starts a talk from its first subsection with fresh state. The UI and scene are built only
    /// when the panel or its root is missing; playback then starts from InitRes's callback after
    /// all loads finish. Otherwise playback starts at once on the existing scene.
    /// </summary>
    public void PlayTalk(int talkId)
    {
        PlayState = new StoryPlayState();
        PlayState.talkId = talkId;
        //不创建ui
        if (_uiPanel == null || _uiPanel.ui == null)
        {
            InitRes(() =>
            {
                    DoPlayTalk(talkId);
            });
        }
        else
        {
            DoPlayTalk(talkId);
        }
    }

    /// <summary>
    /// Steps playback back one entry. talkDetailIdx points past the entry on screen, so after the
    /// decrement it names that entry again. Example with 5 entries and idx 3: it becomes 2, which
    /// lies in 1..3, so entry 2 is replayed and idx returns to 3. If the decremented idx is 0 or 4,
    /// the index resets and subsection nextTalkSubId - 1 is restarted instead.
    /// </summary>
    public void DoBackOne()
    {
        if (PlayState.talkChildSt != null)
        {
            PlayState.isPlayingTalk = false;
            PlayState.talkDetailIdx--;
            if (PlayState.talkDetailIdx > 0 && PlayState.talkDetailIdx < PlayState.talkChildSt.talkDetailIds.Count - 1)
            {
                DoPlayOneTalkDetail(PlayState.talkChildSt.talkDetailIds[PlayState.talkDetailIdx]);
                PlayState.talkDetailIdx++;
            }
            else
            {
                PlayState.talkDetailIdx = 0;
                DoPlayTalk(PlayState.talkId, PlayState.talkChildSt.nextTalkSubId - 1);
            }
        }
    }

    /// <summary>
    /// Loads one subsection of the current talk and begins showing it. Missing talk or subsection
    /// config ends the call silently and leaves the scene as it is.
    /// </summary>
    private void DoPlayTalk(int talkId, int subId = 0)
    {
        //预处理
        MonoBehaviourSingleton<ScreenTouchEffect>.Instance.OnStoryStateChange(true);
        Singleton<ConfigManager>.Instance.DicTalk.TryGetValue(talkId, out PlayState.talkSt);
        if (PlayState.talkSt == null)
        {
            //剧情配置有问题
            return;
        }
        //读取talkChildSt
        if (subId <= 0)
        {
            // Sub ids start at 1, so the default 0 and any value of 0 or less coming from
            // DoBackOne select the first subsection.
            subId = 1;
        }
        TalkChildSt talkChildSt = null;
        PlayState.talkSt.GetChildDic().TryGetValue(subId, out talkChildSt);
        if (talkChildSt == null)
        {
            //剧情配置有问题
            return;
        }
        PlayState.talkChildSt = talkChildSt;
        ShowBackground(PlayState.talkChildSt);
        //一开始 && 有背景图
        if (subId == 1 && talkChildSt.backgroud != "0")
        {
            StoryEff.MoveCamera(_bgGo, WaitSceneInEff);
        }
        else
        {
            WaitSceneInEff();
        }
    }

    /// <summary>
    /// A title of "0" means no title card. Otherwise heroes are loaded only after the widget's
    /// title display calls back.
    /// </summary>
    private void WaitSceneInEff()
    {
        if (PlayState.talkSt == null)
        {
            return;
        }

        if (PlayState.talkSt.title != "0")
        {
            _talkWidget.ShowInScene(PlayState.talkSt.title, () => { ShowHeros(PlayState.talkChildSt); });
        }
        else
        {
            ShowHeros(PlayState.talkChildSt);
        }
    }

    /// <summary>
    /// Runs when the load queue started in ShowHeros finishes, and unsubscribes itself so later
    /// queues do not call it. It destroys the children of the three position parents. It then
    /// places one cached hero for each distinct path-and-position pair named by the subsection's
    /// entries, scaled by 80 and moved to the Story layer, and records it in _dicHeroGo by
    /// position. Entries whose prefab failed to load have no cache entry and are skipped.
    /// </summary>
    void LoadHeroDoneComplete()
    {
        UnityEngine.Debug.LogFormat("[剧情]-英雄已加载完成");
        Singleton<QueueLoadMgr>.Instance.onLoadConfigDoneComplete -= LoadHeroDoneComplete;
        
        foreach (KeyValuePair<int, GameObject> pair in _dicHeroParent)
        {
            int n = pair.Value.transform.childCount;
            for (var i = 0; i < n; i++)
            {
                Transform child = pair.Value.transform.GetChild(i);
                if (child == _bubbleGo)
                {
                    continue;
                }
                GameObject.Destroy(child.gameObject);
            }
        }
        _dicHeroGo.Clear();
        if (PlayState.talkChildSt != null && _dicHeroCache.Count > 0)
        {
            Dictionary<string, int> dicSetHero = new Dictionary<string, int>();
            foreach (int talkDetailId in PlayState.talkChildSt.talkDetailIds)
            {
                TalkDetailSt talkDetailSt = null;
                Singleton<ConfigManager>.Instance.DicTalkDetail.TryGetValue(talkDetailId, out talkDetailSt);
                if (talkDetailSt == null)
                {
                    UnityEngine.Debug.LogWarningFormat("[剧情]-配置出错talkDetailId:{0}", talkDetailId);
                    continue;
                }

                //出现的英雄加进去
                string heroUrl = "Story/Animation/black";
                if (!string.IsNullOrEmpty(talkDetailSt.roleRes) && talkDetailSt.roleRes != "0")
                {
                    heroUrl = "Story/Animation/" + talkDetailSt.roleRes;
                }
                if (_dicHeroCache.ContainsKey(heroUrl) && _dicHeroParent.ContainsKey(talkDetailSt.pos))
                {
                    // Key combines path and position, e.g. "Story/Animation/black_2", so repeated
                    // entries by the same role at the same spot are placed only once.
                    string key = heroUrl + "_" + talkDetailSt.pos;
                    if (dicSetHero.ContainsKey(key))
                    {
                        continue;
                    }
                    GameObject heroGo = _dicHeroCache[heroUrl];
                    GameObject heroParent = _dicHeroParent[talkDetailSt.pos];
                    if (heroGo != null && heroParent != null)
                    {
                        SkeletonAnimation anim = heroGo.GetComponentInChildren<SkeletonAnimation>();
                        if (anim != null)
                        {
                            anim.enabled = true;
                        }
                        heroGo.transform.parent = heroParent.transform;
                        heroGo.transform.localPosition = Vector3.zero;
                        heroGo.transform.localScale = new Vector3(80, 80, 80);
                        SetChildLayer(heroGo);
                        dicSetHero.Add(key, 1);
                        _dicHeroGo[talkDetailSt.pos] = heroGo;
                    }
                }
            }
        }
        // The side parents move with the number of placed heroes: with three, left and right sit
        // at x -4 and 4; with fewer, at -2.65 and 2.65. Keys 1 and 3 exist only after InitRes has
        // filled _dicHeroParent.
        if (_dicHeroGo.Count == 3)
        {
            _dicHeroParent[1].transform.localPosition = Pos_2_1;
            _dicHeroParent[3].transform.localPosition = Pos_2_3;
        }
        else
        {
            _dicHeroParent[1].transform.localPosition = Pos_1_1;
            _dicHeroParent[3].transform.localPosition = Pos_1_3;
        }
        //开始播放内容
        PlayTalkDetail();
    }

    /// <summary>
    /// Puts the object on the "Story" layer and, through ExtendClass, its children too.
    /// </summary>
    private void SetChildLayer(GameObject go)
    {
        if (go == null) return;
        go.layer = LayerMask.NameToLayer("Story");
        ExtendClass.SetChildLayer(go.transform, LayerMask.NameToLayer("Story"));
    }

    /// <summary>
    /// Plays the next entry or, when the index has passed the last one, ends the subsection. The
    /// isPlayingTalk flag blocks a second call while an entry is still shown; ShowNextTalk clears
    /// it before the end phase calls back here.
    /// </summary>
    private void PlayTalkDetail()
    {
        if (PlayState.talkChildSt == null)
        {
            UnityEngine.Debug.LogFormat("[剧情]-详情数据出错");
            return;
        }
        if (PlayState.isPlayingTalk) return;
        // End of subsection, checked in order: a non-empty opt script runs in the TalkEnd phase,
        // for example a showUI choice. Else a positive nextTalkSubId continues there. Else a
        // subsection with no entries shows the talk title before quitting. Otherwise the story
        // quits.
        if (PlayState.talkDetailIdx >= PlayState.talkChildSt.talkDetailIds.Count)
        {
            PlayState.talkDetailIdx = 0;
            if (!string.IsNullOrEmpty(PlayState.talkChildSt.opt) && PlayState.talkChildSt.opt != "0")
            {
                ParseScript(PlayState.talkChildSt.opt, TalkEnd);
            }
            else if (PlayState.talkChildSt.nextTalkSubId > 0)
            {
                DoPlayTalk(PlayState.talkId, PlayState.talkChildSt.nextTalkSubId);
            }
            else if (PlayState.talkChildSt.talkDetailIds.Count == 0)
            {
                if (PlayState.talkSt == null)
                {
                    return;
                }
                
                _talkWidget.ShowInScene(PlayState.talkSt.title, () =>
                {
                     QuitTalk();
                });
            }
            else
            {
                QuitTalk();
            }
        }
        else
        {
            // Set before playing so that a repeat call during this entry returns early; the index
            // moves past the entry at once, which ShowNextTalk and DoBackOne rely on.
            PlayState.isPlayingTalk = true;
            DoPlayOneTalkDetail(PlayState.talkChildSt.talkDetailIds[PlayState.talkDetailIdx]);
            PlayState.talkDetailIdx++;
        }
    }

    /// <summary>
    /// Starts one entry: clears the old mood bubble, dims heroes by the entry and runs its effect
    /// script in the TalkStart phase. The text appears only when that phase finishes in
    /// FinishEffect. An unknown id or a missing widget stops here.
    /// </summary>
    private void DoPlayOneTalkDetail(int talkDetailId)
    {
        ClearOldBubble();
        TalkDetailSt talkDetailSt = null;
        Singleton<ConfigManager>.Instance.DicTalkDetail.TryGetValue(talkDetailId, out talkDetailSt);
        if (talkDetailSt == null || _talkWidget == null)
        {
            return;
        }
        PlayState.talkDetailSt = talkDetailSt;
        _lastEffKey = null;
        //开始执行第一个动画
        StoryEff.DarkOtherHero(PlayState.talkDetailSt, _dicHeroGo);
        //执行动画
        ParseScript(talkDetailSt.talkEffect, TalkStart);
    }

    private void DoPlayTalkTextOnFinishEff()
    {
        if (PlayState.talkDetailSt == null) return;
        _talkWidget.ShowText(PlayState.talkDetailSt.title, PlayState.talkDetailSt.talk, (TalkBackGroud)PlayState.talkDetailSt.backgroudType,
            (ChatPos)PlayState.talkDetailSt.pos);
        StoryEff.DarkOtherHero(PlayState.talkDetailSt, _dicHeroGo);
        StoryEff.DarkBg(_bgGo, PlayState.talkDetailSt.backgroudType == 3);
        ShowTalkFace(0);
    }

    private void ShowTalkFace(int lineNum)
    {
        if (PlayState.talkDetailSt == null) return;
        //channelName
        string[] face = PlayState.talkDetailSt.faceName.Split(';');
        if (face.Length > 0 && face.Length > lineNum)
        {
            string faceName = face[lineNum];
            if (!_dicHeroGo.ContainsKey(PlayState.talkDetailSt.pos))
            {
                return;
            }
            GameObject heroGo = _dicHeroGo[PlayState.talkDetailSt.pos];
            if (heroGo != null)
            {
                SkeletonAnimation anim = heroGo.GetComponentInChildren<SkeletonAnimation>();
                if (anim != null)
                {
                    anim.loop = true;
                    anim.AnimationName = faceName;
                }
            }
        }
        //heroBubble
        if (_bubbleGo == null) return;
        string[] bubble = PlayState.talkDetailSt.moodName.Split(';');
        //显示表情泡泡
        if (bubble.Length > 0 && bubble.Length > lineNum)
        {
            string moodName = bubble[lineNum];
            // A mood of "0" means no bubble for this line.
            if (moodName == "0")
            {
                return;
            }
            if (_dicHeroGo.ContainsKey(PlayState.talkDetailSt.pos))
            {
                GameObject heroGo = _dicHeroGo[PlayState.talkDetailSt.pos];
                if (heroGo == null)
                {
                    return;
                }
                // The bubble is parented to the hero so the configured offset applies in the
                // hero's space, then moved to the story root. Unity keeps the world position on
                // reparenting, so afterwards only y is overridden, to a fixed -3.4 in the root's
                // space.
                _bubbleGo.transform.parent = heroGo.transform;
                _bubbleGo.transform.localPosition = Vector3.zero + GetOffectPos(heroGo.name);
                _bubbleGo.transform.parent = _storyGo.transform;
                Vector3 vLocal =  _bubbleGo.transform.localPosition;
                vLocal.y = -3.4f;
                _bubbleGo.transform.localPosition = vLocal;
                SkeletonAnimation anim = _bubbleGo.GetComponentInChildren<SkeletonAnimation>();
                if (anim != null)
                {
                    // The animation name is cleared and slots reset before the mood is set, so the
                    // mood starts from the setup pose; it plays once.
                    anim.AnimationName = "";
                    anim.skeleton.SetSlotsToSetupPose();
                    anim.loop = false;
                    anim.AnimationName = moodName;
                }
            }
        }
    }

    /// <summary>
    /// Finds the bubble offset for a hero by comparing the hero object's name with each
    /// TalkBubbleSt.heroRes. The first match wins, and a hero with no entry gets no offset.
    /// </summary>
    private Vector3 GetOffectPos(string heroName)
    {
        foreach (KeyValuePair<int, TalkBubbleSt> pair in Singleton<ConfigManager>.Instance.DicTalkBubble)
        {
            if (heroName == pair.Value.heroRes)
            {
                return new Vector3(pair.Value.bubbleCoo.x, pair.Value.bubbleCoo.y, 0);
            }
        }
        return Vector3.zero;
    }

    /// <summary>
    /// Empties the bubble's Spine animation and returns its slots to the setup pose; runs before
    /// each entry and after typing, so an earlier mood does not carry over.
    /// </summary>
    private void ClearOldBubble()
    {
        if (_bubbleGo == null) return;
        SkeletonAnimation anim = _bubbleGo.GetComponentInChildren<SkeletonAnimation>();
        if (anim != null)
        {
            anim.AnimationName = "";
            anim.skeleton.SetSlotsToSetupPose();
        }
    }

    /// <summary>
    /// Registered in InitRes as the widget's typing callback. It returns while an effect step is
    /// still running, so an entry does not advance mid-effect. Otherwise it adds the entry to the
    /// widget's history, decides whether to hide the talk box, and runs the entry's script in the
    /// end phase. When that phase completes, FinishEffect calls PlayTalkDetail.
    /// </summary>
    private void ShowNextTalk()
    {
        ClearOldBubble();
        if (PlayState.isPlayingEff) return;
        // Cleared before the end phase starts, because FinishEffect then calls PlayTalkDetail,
        // which would otherwise return at its isPlayingTalk check.
        PlayState.isPlayingTalk = false;
        if (PlayState.talkDetailSt != null)
        {
            _talkWidget.AddHasPlayTalkDetail(PlayState.talkDetailSt);
            //如果是结束 --这里可以判断对话是否已经完整播放了，是的话，则文本隐藏动画改还原，如果没播完，则动画直接不要播放
            if (isEndTalkEffect())
            {
                _talkWidget.HideTalk();
                StoryEff.CancelDark(_dicHeroGo);
            }
            else
            {
                // talkDetailIdx already points past the current entry, so this reads the upcoming
                // one. The box stays up only when the next entry has the same position and role;
                // otherwise, or after the last entry, it is hidden.
                TalkDetailSt lastTalkDetailSt = null;
                if (PlayState.talkChildSt.talkDetailIds.Count > PlayState.talkDetailIdx)
                {
                    int oneDetailId = PlayState.talkChildSt.talkDetailIds[PlayState.talkDetailIdx];
                    Singleton<ConfigManager>.Instance.DicTalkDetail.TryGetValue(oneDetailId, out lastTalkDetailSt);
                }
                if (lastTalkDetailSt == null || PlayState.talkDetailSt.pos != lastTalkDetailSt.pos || PlayState.talkDetailSt.roleRes != lastTalkDetailSt.roleRes)
                {
                    _talkWidget.HideTalk();
                }
            }
            //当前的结束动画
            ParseScript(PlayState.talkDetailSt.talkEffect, 2);
        }
    }

    /// <summary>
    /// 当前talk详细数据，结束效果中，是否有结束对话
    /// </summary>
    private bool isEndTalkEffect()
    {
        // Splits the script the same way DoPlayTalkEff does ('#', then '&', then '@') and reads
        // the first ':' field of each effect's parameters as a phase. Example:
        // "shakeUI@1#shakeUI@2" returns true at the second effect. Effects without '@' are
        // skipped. int.Parse throws on a first field that is not an integer, and nothing in this
        // method catches that.
        if (!string.IsNullOrEmpty(PlayState.talkDetailSt.talkEffect) && PlayState.talkDetailSt.talkEffect != "0")
        {
            string[] talkEffStr = PlayState.talkDetailSt.talkEffect.Split('#');
            foreach (string str in talkEffStr)
            {
                string[] split1 = str.Split('&');
                foreach (string str1 in split1)
                {
                    string[] split2 = str1.Split('@');
                    if (split2.Length < 2)
                    {
                        continue;
                    }
                    string[] split3 = split2[1].Split(':');
                    if (split3.Length > 0)
                    {
                        if (int.Parse(split3[0]) == 2)
                        {
                            return true;
                        }
                    }
                }
            }
        }
        return false;    
    }

    /// <summary>
    /// Starts an effect script in the given phase. An empty or "0" script goes straight to
    /// FinishEffect, which finds no steps and completes the phase at once. Otherwise the steps are
    /// the '#'-separated parts, run from index 0. Example: "shakeUI@1&amp;shakeUI@2#shakeUI@2" has
    /// two steps, and the first starts two effects together.
    /// </summary>
    public void ParseScript(string scriptStrs, int talkAround)
    {
        PlayState.talkEffAround = talkAround;
        if (string.IsNullOrEmpty(scriptStrs) || scriptStrs == "0")
        {
            PlayState.isPlayingEff = false;
            PlayState.talkEffects = null;
            PlayState.talkEffIdx = 0;
            FinishEffect();
            return;
        }
        PlayState.isPlayingEff = true;
        PlayState.talkEffects = scriptStrs.Split('#');
        PlayState.talkEffIdx = 0;
        //开始执行
        DoPlayTalkEff();
    }

    /// <summary>
    /// Identifies a started step by index, phase and text. Example: step 0 of the start phase
    /// "shakeUI@1" gives "0_1_shakeUI@1". The phase makes the end pass of a script distinct from
    /// its start pass.
    /// </summary>
    private string EffKey(string str)
    {
        return PlayState.talkEffIdx + "_" + PlayState.talkEffAround + "_" + str;
    }

    /// <summary>
    /// Starts the current step. Each '&amp;' effect is dispatched by name, and SetEffWait is given
    /// FinishEffect and the number of effects, so each effect has to report EffectFinish once,
    /// including ones that fail or do nothing. An empty or "0" step is passed over through
    /// FinishEffect.
    /// </summary>
    private void DoPlayTalkEff()
    {
        string effStr = PlayState.talkEffects[PlayState.talkEffIdx];
        if (string.IsNullOrEmpty(effStr) || effStr == "0")
        {
            FinishEffect();
            return;
        }
        // A second start of the same step does nothing until another entry resets _lastEffKey.
        if (EffKey(effStr) == _lastEffKey)
        {
            return;
        }
        _lastEffKey = EffKey(effStr);
        string[] oneEffStr = effStr.Split('&');
        PlayState.isPlayingEff = true;
        StoryEff.SetEffWait(FinishEffect, oneEffStr.Length);
        foreach (string oneEffect in oneEffStr)
        {
            string[] split = oneEffect.Split(Mark);
            if (split.Length < 2)
            {
                // An entry without the mark starts nothing, so it calls EffectFinish itself, as it
                // still counts toward the wait total.
                StoryEff.EffectFinish();
                continue;
            }
            string funcName = split[0];
            string parms = split[1];
            try
            {
                switch (funcName)
                {
                    case ShowUI:
                        // Shows the choices in parms; picking one jumps to the chosen subsection
                        // through DoPlayTalk.
                        _talkWidget.ShowSelect(parms, subId =>
                            {
                                DoPlayTalk(PlayState.talkId, subId);
                            });
                        break;
                    case ShakeUI:
                        string[] split2 = parms.Split(':');
                        if (split2.Length < 1)
                        {
                            StoryEff.EffectFinish();
                            Debug.LogWarning("参数错误:ShakeUI" + parms);
                            return;
                        }
                        //around
                        int around = int.Parse(split2[0]);
                        // Shakes the talk box only in the phase named by the first parameter:
                        // "shakeUI@2" shakes after typing, not before. In either case the effect
                        // counts as finished.
                        if (around == PlayState.talkEffAround)
                        {
                            _talkWidget.ShakeTalk();
                        }
                        StoryEff.EffectFinish();
                        break;
                    //淡入淡出
                    case FadeIn:
                        // Unlike ShakeUI and the default, the StoryEff cases make no EffectFinish
                        // call here, so reporting their completion is left to StoryEff.
                        StoryEff.FadeIn(parms, PlayState.talkEffAround, _dicHeroGo);
                        break;
                    case FadeOut:
                        StoryEff.FadeOut(parms, PlayState.talkEffAround, _dicHeroGo);
                        break;
                    //单体动作
                    case HeroJump:
                        StoryEff.HeroJump(parms, PlayState.talkEffAround, _dicHeroGo);
                        break;
                    case HeroShake:
                        StoryEff.HeroShake(parms, PlayState.talkEffAround, _dicHeroGo);
                        break;
                    case HeroMove:
                        // Dimming is cancelled before a hero moves.
                        StoryEff.CancelDark(_dicHeroGo);
                        StoryEff.HeroMove(parms, PlayState.talkEffAround, _dicHeroGo);
                        break;
                    case HeroScale:
                        StoryEff.HeroScale(parms, PlayState.talkEffAround, _dicHeroGo);
                        break;
                    //播放战斗特效
                    case PlayEffect:
                        // Played effects are placed under the scene's Effect object; the camera
                        // effects act on the story camera.
                        StoryEff.PlayEff(parms, PlayState.talkEffAround, _effectGo);
                        break;
                    case CameraFar:
                        StoryEff.CameraFar(parms, PlayState.talkEffAround, _storyCamera);
                        break;
                    case CameraShake:
                        StoryEff.CameraShake(parms, PlayState.talkEffAround, _storyCamera);
                        break;
                    //背景移动
                    case BgMove:
                        StoryEff.MoveBg(parms, PlayState.talkEffAround, _bgGo);
                        break;
                    case CallLater:
                        StoryEff.CallLater(parms, PlayState.talkEffAround);
                        break;
                    default:
                        StoryEff.EffectFinish();
                        Debug.LogWarning("脚本参数可能不正确:" + funcName + ",详细:" + parms);
                        break;
                }
            }
            catch (Exception)
            {
                // Report one completion for the effect that failed and go on with the step's other
                // effects, so the step's wait still completes.
                StoryEff.EffectFinish();
                Debug.LogWarning("脚本参数可能不正确:" + funcName + ",详细:" + parms);
            }
        }
    }

    private void FinishEffect()
    {
        // Continuation for both phases. It advances the step index and starts the next step, or,
        // after the last step, clears isPlayingEff and hands over by phase. Example with two
        // steps: the first completion moves the index to 1 and starts step 1, and the second moves
        // it to 2 and ends the phase. The start phase, or -1, shows the entry's text; TalkEnd goes
        // on to PlayTalkDetail.
        PlayState.talkEffIdx += 1;
        if (PlayState.talkEffects == null || PlayState.talkEffIdx >= PlayState.talkEffects.Length)
        {
            PlayState.talkEffIdx = 0;
            PlayState.isPlayingEff = false;
            //file 开始特效结束也走这里，startEff的时候检查第一行是否有战斗
            if (PlayState.talkEffAround == -1 || PlayState.talkEffAround == TalkStart)
            {
                DoPlayTalkTextOnFinishEff();
            }
            //end
            if (PlayState.talkEffAround == TalkEnd)
            {
                PlayTalkDetail();
            }
        }
        else
        {
            DoPlayTalkEff();
        }
    }

    /// <summary>
    /// Builds the story scene through nested asynchronous loads: the "Story" UI package, then the
    /// scene prefab, then the mood bubble prefab. cb runs only at the end of the bubble load, even
    /// if the bubble failed. If the scene prefab fails to load, cb is never called. StoryEff is
    /// created before any loading starts.
    /// </summary>
    public void InitRes(Action cb)
    {
        this.StoryEff = new StoryScriptEffect();
        ResFunc.ReadUI("Story", "UI/Story", () =>
        {
            ResFunc.ReadSimpleRes<GameObject>(null, ResExtType.Prefab, "Story/Prefab/StoryScene_Auto", null, (obj, reqID) =>
            {
                if (obj == null)
                {
                    return;
                }
                // An existing "[Story]" root is reused; a newly made one survives scene loads.
                _storyParentGo = GameObject.Find("[Story]");
                if (_storyParentGo == null)
                {
                    _storyParentGo = new GameObject("[Story]");
                    GameObject.DontDestroyOnLoad(_storyParentGo);
                }
                _storyGo = obj;
                ResFunc.AddLifeRef(_storyGo, "Story/Prefab/StoryScene_Auto");
                _storyGo.transform.parent = _storyParentGo.transform;
                _uiPanel = _storyGo.transform.Find("StoryUI").GetComponent<UIPanel>();
                _storyCamera = _storyGo.transform.Find("StorySceneCamera").GetComponent<Camera>();
                Transform sceneTmp = _storyGo.transform.Find("StoryScene");
                _bgGo = sceneTmp.Find("Background").gameObject;
                _bg = _bgGo.GetComponent<SpriteRenderer>();
                Transform heroTmp = sceneTmp.Find("Hero");
                _dicHeroParent.Clear();
                // Position keys 1, 2 and 3 are left, center and right. Entries' pos values index
                // this map and are cast to ChatPos for the text.
                _dicHeroParent[1] = heroTmp.Find("HeroLeft").gameObject;
                _dicHeroParent[2] = heroTmp.Find("HeroCenter").gameObject;
                _dicHeroParent[3] = heroTmp.Find("HeroRight").gameObject;
                _effectGo = sceneTmp.Find("Effect").gameObject;

                //talk
                UIObjectFactory.SetPackageItemExtension(UIPackage.GetItemURL("Story", "WidgetTalk"), typeof (StoryWidgetTalk));
                // The extension is registered just before this, so the created component is a
                // StoryWidgetTalk and the cast below succeeds.
                GComponent com = UIPackage.CreateObject("Story", "WidgetTalk").asCom;
                _uiPanel.ui.AddChild(com);
                com.SetSize(_uiPanel.ui.width, _uiPanel.ui.height);
                com.AddRelation(_uiPanel.ui, RelationType.Size);
                com.SetXY(0 , 0);
                _talkWidget = (StoryWidgetTalk)com;
                // Hooks ShowNextTalk and ShowTalkFace into the widget; ShowNextTalk drives the
                // advance after each entry's text.
                _talkWidget.AddTypingEffectCb(ShowNextTalk, ShowTalkFace, false);
                // A separate component added over the talk widget for screen-click effects, placed
                // at z -1001.
                ScreenClickEffectRoot = UIObjectFactory.NewObject(ObjectType.Component) as GComponent;
                _uiPanel.ui.AddChild(ScreenClickEffectRoot);
                ScreenClickEffectRoot.SetPosition(0, 0, -1001);
                //气泡
                string prefabPath = "Story/Animation/qipao";
                ResFunc.ReadSimpleRes<GameObject>(null, ResExtType.Prefab, prefabPath, null, (qiPaoObj, rID) =>
                {
                    _bubbleGo = qiPaoObj;
                    if (_bubbleGo != null)
                    {
                        ResFunc.AddLifeRef(_bubbleGo, prefabPath);
                        _bubbleGo.layer = LayerMask.NameToLayer("Story");
                        ExtendClass.SetChildLayer(_bubbleGo.transform, LayerMask.NameToLayer("Story"));
                        Singleton<GameObjectUtil>.Instance.ChangeSortOrders(_bubbleGo, null, 9999);                    }
                    if (cb != null)
                    {
                        cb();
                    }
                }, true);
            }, true);
        }, false);
    }
    
    /// <summary>
    /// Loads and shows a subsection's background only when its name differs from _nowBgUrl; "0"
    /// hides the background object. The sprite loads asynchronously and the first sprite of the
    /// result is used. An empty result logs a warning and leaves the previous sprite.
    /// </summary>
    private void ShowBackground(TalkChildSt talkChild)
    {
        if (talkChild == null || _bg == null)
        {
            return;
        }
        //同一个效果暂时不会覆盖
        if (talkChild.backgroud != _nowBgUrl)
        {
            _nowBgUrl = talkChild.backgroud;
            if (_nowBgUrl != "0")
            {
                _bg.gameObject.SetActive(true);
                ResFunc.ReadSprites(this, "Story/Background/" + _nowBgUrl, sprites =>
                {
                    if (sprites == null || sprites.Length < 1)
                    {
                        UnityEngine.Debug.LogWarningFormat("[剧情]-加载图集出错{0}", "Story/Background/" + _nowBgUrl);
                        return;
                    }
                    Sprite oneSprite = sprites[0];
                    _bg.enabled = true;
                    _bg.sprite = oneSprite;
                }, true);
            }
            else
            {
                _bg.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Local positions for the left and right parents: Pos_1_* when fewer than three heroes are
    /// placed, Pos_2_* spread wider when all three positions are filled.
    /// </summary>
    private readonly Vector3 Pos_1_1 = new Vector3(-2.65f, -5.66f, 1);
    private readonly Vector3 Pos_1_3 = new Vector3(2.65f, -5.66f, 1);
    private readonly Vector3 Pos_2_1 = new Vector3(-4f, -5.66f, 1);
    private readonly Vector3 Pos_2_3 = new Vector3(4f, -5.66f, 1);

    /// <summary>
    /// 里面已经包含了需要的英雄路径
    /// </summary>
    private Dictionary<int, GameObject> _dicHeroParent = new Dictionary<int, GameObject>();

    /// <summary>
    /// Heroes placed for the current subsection, keyed by position 1 to 3; dimming, faces, the
    /// bubble and the hero effects look heroes up here.
    /// </summary>
    private Dictionary<int, GameObject> _dicHeroGo = new Dictionary<int, GameObject>();
    /// <summary>
    /// Loaded hero prefabs keyed by resource path, one object per path; LoadHero fills it and
    /// LoadHeroDoneComplete reads it.
    /// </summary>
    private Dictionary<string, GameObject> _dicHeroCache = new Dictionary<string, GameObject>();

    /// <summary>
    /// Collects the distinct hero paths used by a subsection's entries and queues one load task per
    /// path. It then starts the queue with LoadHeroDoneComplete subscribed. The cache is cleared
    /// first, so LoadHeroDoneComplete sees only this subsection's loads. Nothing happens before
    /// InitRes has filled _dicHeroParent.
    /// </summary>
    private void ShowHeros(TalkChildSt talkChild)
    {
        if (talkChild == null || _dicHeroParent.Count == 0)
        {
            return;
        }
        _dicHeroCache.Clear();
        Dictionary<string, int> dicSetHero = new Dictionary<string, int>();
        foreach (int talkDetailId in talkChild.talkDetailIds)
        {
            TalkDetailSt talkDetailSt = null;
            Singleton<ConfigManager>.Instance.DicTalkDetail.TryGetValue(talkDetailId, out talkDetailSt);
            if (talkDetailSt == null)
            {
                UnityEngine.Debug.LogWarningFormat("[剧情]-配置出错talkDetailId:{0}", talkDetailId);
                continue;
            }

            //出现的英雄，加进去
            string heroUrl = "Story/Animation/black";
            if (!string.IsNullOrEmpty(talkDetailSt.roleRes) && talkDetailSt.roleRes != "0")
            {
                heroUrl = "Story/Animation/" + talkDetailSt.roleRes;
            }
            if (!string.IsNullOrEmpty(heroUrl) && !dicSetHero.ContainsKey(heroUrl))
            {
                dicSetHero.Add(heroUrl, 1);
            }
        }
        foreach (KeyValuePair<string ,int> pair in dicSetHero)
        {
            LoadTaskSingle loadTask = new LoadTaskSingle(true);
            // Each lambda captures its own pair, so every task loads its own path.
            loadTask.OnLoadTaskFunc += () => { LoadHero(pair.Key, loadTask); };
            Singleton<QueueLoadMgr>.Instance.AddLoadTask(loadTask);
        }
        Singleton<QueueLoadMgr>.Instance.onLoadConfigDoneComplete += LoadHeroDoneComplete;
        Singleton<QueueLoadMgr>.Instance.StartLoad();
    }

    /// <summary>
    /// Loads one hero prefab and completes its queue task either way, so a failed load does not
    /// stall the queue; only successful loads enter the cache. The object sits at 9999 on each axis
    /// until LoadHeroDoneComplete places it. Within one ShowHeros call the paths are distinct and
    /// the cache was cleared, so Add meets no duplicate key.
    /// </summary>
    private void LoadHero(string path, LoadTaskSingle loadTask)
    {
        ResFunc.ReadSimpleRes<GameObject>(null, ResExtType.Prefab, path, null, (heroObj, reqID) =>
        {
            if (heroObj == null)
            {
                loadTask.CompleteTask();
            }
            else
            {
                ResFunc.AddLifeRef(heroObj, path);
                heroObj.transform.localPosition = Vector3.one * 9999;
                _dicHeroCache.Add(path, heroObj);
                loadTask.CompleteTask();
            }
        }, true);
    }
}
