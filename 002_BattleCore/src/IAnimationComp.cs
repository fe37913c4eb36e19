/*
 * Plays animation clips by action name and id, and controls speed, flip and sort order.
 */
using System;

public interface IAnimationComp
{
    bool IsLoop { get; }

    string PlayClipName { get; }

    string RoleAction { get; }

    bool UpOrderLayer { get; set; }

    float Speed { get; set; }

    /// <summary>
    /// A three-argument Play call binds here, with delay 0.
    /// </summary>
    void Play(string actionEnum, int actionId, bool isLoop, float delay = 0f);
    void Play(string actionEnum, int actionId, bool isLoop, Action callBack);

    void Stop();

    void SetFlip(bool bFilp);

    void SetOrder(string layer, int order);
}
