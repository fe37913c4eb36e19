/*
 * A state with an integer id; entry and exit receive the neighboring state plus optional
 * arguments.
 */
using UnityEngine;

public interface IState
{
    int GetStateID();

    void OnEnter(IState previousState, params object[] objs);

    void OnLeave(IState nextState, params object[] objs);
}
