/*
 * Keeps one UIBase instance per UIName and manages its FairyGUI view. Init registers the screens
 * and sets the global scaling and text options. ShowUI loads the screen's package from Resources
 * under InitUI/, closes any open view and creates a new one. It then runs OnInit, AddRegister and
 * Show before adding the view to GRoot. CloseUI undoes the registration and disposes the view.
 * Names not added in Init are ignored by ShowUI and CloseUI, and GetUI returns null for them.
 */
using System;
using System.Collections.Generic;
using System.Runtime.ConstrainedExecution;
using FairyGUI;
using FairyGUI.Utils;

public class UIMgr : Singleton<UIMgr>
{
    private readonly Dictionary<UIName, UIBase> _dicUIType = new Dictionary<UIName, UIBase>();

    public void Init()
    {
        // Clearing first lets Init run again without Add throwing on duplicate keys.
        _dicUIType.Clear();
        _dicUIType.Add(UIName.StartPanel, new StartPanel{PackageName = "Start", UIResName = "StartPanel"});
        _dicUIType.Add(UIName.MessageBoxPanel, new MessageBoxPanel{PackageName = "Start", UIResName = "MessageBoxPanel"});

        // The design size is 1334x750, and MatchWidthOrHeight scales content to fit the screen
        // against that size.
        GRoot.inst.SetContentScaleFactor(1334, 750, UIContentScaler.ScreenMatchMode.MatchWidthOrHeight);
        UIObjectFactory.SetLoaderExtension(typeof(GLoaderExtensions));

        UIConfig.renderingTextBrighterOnDesktop = false;

        //关闭增强模式。该模式双次渲染文字，性能好不到哪儿去，收益不大。
        UIConfig.enhancedTextOutlineEffect = false;

    }

    /// <summary>
    /// Static and created lazily in ShowUI, so one loader delegate is reused across calls.
    /// </summary>
    private static FairyGUI.UIPackage.LoadResource _loadResourceFunc;

    public void ShowUI(UIName uiName, params object[] uiData)
    {
        if (!_dicUIType.TryGetValue(uiName, out var ui))
            return;
        
        if (ui == null)
            return;
        
        string packageName = $"InitUI/{ui.PackageName}";
        // Loads package assets through Resources.Load and marks them for Unload when released.
        _loadResourceFunc ??= (string name, string extension, Type type, out DestroyMethod destroyMethod) =>
        {
            destroyMethod = DestroyMethod.Unload;
            var result = UnityEngine.Resources.Load(name, type);
            return result;
        };

        UIPackage.AddPackage(packageName, _loadResourceFunc);
        
        // An open screen is closed before a new view is created, so reopening replaces the view
        // instead of stacking a second one.
        if (ui.ObjUI != null)
            CloseUI(uiName);

        var uiObj = UIPackage.CreateObject(ui.PackageName, ui.UIResName) as GComponent;
        ui.ObjUI = uiObj;
        ui.OnInit(uiObj);
        ui.AddRegister();
        ui.Show(uiData);
        
        GRoot.inst.AddChild(uiObj);
    }

    public void CloseUI(UIName uiName)
    {
        if (!_dicUIType.TryGetValue(uiName, out var ui))
            return;
        
        if (ui == null)
            return;
            
        if (ui.ObjUI == null)
            return;

        // Unregisters before disposing; ObjUI is cleared so the entry can be shown again, and a
        // screen that is not shown is left alone.
        ui.RemoveRegister();
        ui.OnDispose();
        ui.ObjUI.Dispose();
        ui.ObjUI = null;
    }

    public UIBase GetUI(UIName uiName)
    {
        if (!_dicUIType.TryGetValue(uiName, out var ui))
            return null;

        return ui;
    }
}
