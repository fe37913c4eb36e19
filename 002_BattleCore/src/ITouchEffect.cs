/*
 * A screen touch effect played at a Vector2 position and set up with a touch type.
 */
using System;
using UnityEngine;

public interface ITouchEffect
{
    /// <summary>
    /// The end callback receives the touch type and this effect and returns a bool.
    /// </summary>
    void Init(ScreenTouchEffect.TouchType touchType, Func<ScreenTouchEffect.TouchType, ITouchEffect, bool> onPlayEnd);
    void Play(Vector2 pos);
    void OnPlayEnd();
    void OnPlotTalk(bool bPlot = false);
    void OnDispose();
}
