/*
 * Keeps one shared story manager that puts a single talk widget from the "Story" package onto a
 * given UI panel and passes dialogue to it. SetPanel must run first: it creates the instance, or
 * re-initialises it when a different panel is passed. Until a panel with a UI root is set,
 * Instance is null or ShowChat and ShowUI return without effect.
 */
using UnityEngine;
using FairyGUI;

//剧情
public class StoryMgr
{
	static StoryMgr _ins;
    public UIPanel uiPanel;

    private StoryWidgetTalk _talkWidget;
    private TypingEffect _te1;

    public StoryMgr()
    {
        
    }

    private void InitPanel(UIPanel panel)
    {
        uiPanel = panel;
        // The extension must be registered before InitComp creates the object, so that the created
        // component is a StoryWidgetTalk and the cast there succeeds.
        InitExt();
        InitComp();
    }

    private void InitExt()
    {
        UIObjectFactory.SetPackageItemExtension(UIPackage.GetItemURL("Story", "WidgetTalk"),
			typeof(StoryWidgetTalk));
    }


    private void InitComp()
    {
		if (uiPanel == null || uiPanel.ui == null)
		{
			return;
		}
        
        var com = UIPackage.CreateObject("Story", "WidgetTalk").asCom;
        uiPanel.ui.AddChild(com);
        com.SetXY(0, 0);
		_talkWidget = (StoryWidgetTalk) com;
    }

    public static StoryMgr Instance
    {
        get { return _ins; }
    }

    public static void SetPanel(UIPanel panel)
    {
        if (_ins == null)
        {
            _ins = new StoryMgr();
            _ins.InitPanel(panel);
        }
        else
        {
            // Passing the same panel again does nothing, while a new panel gets its own widget
            // added.
            if (_ins.uiPanel == null || _ins.uiPanel != panel)
            {
                _ins.InitPanel(panel);        
            }    
        }
    }

    public void ShowChat(string title, string talk, TalkBackGroud bgType, ChatPos chatPos)
    {
		if (_talkWidget == null)
		{
			return;
		}
        _talkWidget.ShowText(title, talk, bgType, chatPos);
    }

    public void ShowUI(bool bShow)
    {
		if (uiPanel == null || uiPanel.ui == null)
		{
			return;
		}
        uiPanel.ui.visible = bShow;
    }
}
