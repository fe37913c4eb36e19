/*
 * Supplies a time scale for one TimeModel, with calls to register and unregister for time changes.
 */
using UnityEngine;

public interface ITimeScale
{
    void RegTimeChange();
    void UnRegTimeChange();
    float TScale { get; }
    TimeModel ETimeModel { get; }
}
