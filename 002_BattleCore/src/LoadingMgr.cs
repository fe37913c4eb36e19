/*
 * Shows a loading icon only after a show request has stayed active for half a second, so short
 * loads never flash it; hiding takes effect at once.
 */
using FairyGUI;
using UnityEngine;

public class LoadingMgr : Singleton<LoadingMgr>
{
    private GObject _objLoadingIcon;
    private float _showDelayTime = 0f;
    private bool _toShow = false;

    public void Init()
    {
    }

    public void OnUpdate(float deltaTime)
    {
        if (_objLoadingIcon == null || !_toShow)
            return;

        _showDelayTime += deltaTime;
        if (_showDelayTime >= 0.5f)
        {
            _objLoadingIcon.visible = true;
            _toShow = false;
        }
    }

    public void InitUILoadingIcon(GObject objLoadingIcon)
    {
        _objLoadingIcon = objLoadingIcon;
    }

    /// <summary>
    /// Until an icon is set through InitUILoadingIcon, requests are ignored rather than remembered.
    /// </summary>
    public void ShowUILoading(bool show)
    {
        if (_objLoadingIcon == null)
            return;

        if (show)
        {
            _showDelayTime = 0f;
            _toShow = true;
        }
        else
        {
            _toShow = false;
            _objLoadingIcon.visible = false;
        }
    }
}
