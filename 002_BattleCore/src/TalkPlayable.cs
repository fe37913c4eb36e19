/*
 * A Timeline clip behaviour that shows one line of story dialogue. When the graph starts, it
 * resolves the scene's UIPanel and hands it to StoryMgr. When the clip starts playing, it shows
 * the story UI and passes its title, text, background and side to StoryMgr.ShowChat.
 */
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;
using FairyGUI;

public class TalkPlayable : BasicPlayableBehaviour
{
    [Header("对话框UI")] 
    public ExposedReference<UIPanel> TalkPanel;
    private UIPanel _talkPanel;
    
    [Header("对话标题和文本")] 
    public string Title;

    [Multiline(3)] 
    
    public string Talk;

    [Header("对话框底")]
    [Tooltip("选项提示:\n" +
             "Normal_常规\n" +
             "Head_分镜带头像\n" +
             "Heart_内心独白\n" +
             "Sharp_感情刺激\n" +
             "Fetter_羁绊对话")]
    public TalkBackGroud BackGroud = TalkBackGroud.Normal;
    public ChatPos ChatPos = ChatPos.Left;

    public override void OnGraphStart(Playable playable)
    {
        _talkPanel = TalkPanel.Resolve(playable.GetGraph().GetResolver());
        StoryMgr.SetPanel(_talkPanel);
    }
    

    public override void OnBehaviourPlay(Playable playable, FrameData info)
    {
        StoryMgr.Instance.ShowUI(true);
        StoryMgr.Instance.ShowChat(Title, Talk, BackGroud, this.ChatPos);
    }

    public override void OnBehaviourPause(Playable playable, FrameData info)
    {
        // Pausing the clip, which also happens when it ends, hides the story UI again.
        StoryMgr.Instance.ShowUI(false);
    }
}
