/*
 * Generic state machine keyed by integer ids. The owner, the table of states and a global state id
 * are given at construction, and each state receives the owner on every call. OnUpdate runs the
 * global state and then the current state. ChangeState records the previous state, exits it and
 * enters the new one. Messages go to the global state first, and the current state's answer is
 * returned. Id 0 is the starting current and previous state, and it is skipped for Exit, Enter and
 * message handling.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Profiling;

public class NStateMachine<T>
{
	/// <summary>
	/// owner
	/// </summary>
	T m_pOwner;

	int m_sCurrentState=0;
	public int CurrentState{get{ return m_sCurrentState;}}
	int m_sPreviousState=0;
	public int PreviousState{get{ return m_sPreviousState;}}
	int m_sGloabState=0;
	public int GloabState{get{ return m_sGloabState;}}

	Dictionary<int, NState<T>> m_dicStates=new Dictionary<int, NState<T>>();

	public NStateMachine(T owner, Dictionary<int, NState<T>> states , int gloabState )
	{
		m_pOwner=owner;
		// The caller's dictionary is stored by reference, replacing the empty one from the field
		// initializer.
		m_dicStates=states;
		m_sGloabState=gloabState;
	}

	public void OnUpdate()
	{
        Profiler.BeginSample("[Debug]NStateMachine.OnUpdate gloab");
        if (m_dicStates.ContainsKey(m_sGloabState))
        {
			m_dicStates[m_sGloabState].Execute (m_pOwner);
		}
        Profiler.EndSample();
        Profiler.BeginSample("[Debug]NStateMachine.OnUpdate current");
        if ( m_dicStates.ContainsKey( m_sCurrentState ) )
        {
			m_dicStates[m_sCurrentState].Execute (m_pOwner);
		}
        Profiler.EndSample();
    }

	public void ChangeState(int newState, bool returnSame, params object[] args)
	{
		// An unknown id is logged and ignored, and the current and previous states stay unchanged.
		if (!m_dicStates.ContainsKey (newState))
        {
			Debugger.Log("Don't have state: "+newState);
            return;
		}
		// With returnSame false, asking for the current state again skips Exit because previous
		// equals current, but Enter still runs a second time.
		if (m_sCurrentState == newState && returnSame)
		{
			return;
		}

		// Both ids are updated before Exit and Enter run, so those callbacks already see the
		// machine in its new state.
		m_sPreviousState = m_sCurrentState;
		m_sCurrentState = newState;

        Profiler.BeginSample("[Debug]ChangeState Exit");
        if (m_sPreviousState != 0 && m_dicStates.ContainsKey(m_sPreviousState) && m_sPreviousState != m_sCurrentState)
        {
			m_dicStates[m_sPreviousState].Exit(m_pOwner, args);
		}
        Profiler.EndSample();
        Profiler.BeginSample("[Debug]ChangeState Enter");
        if (m_sCurrentState != 0 && m_dicStates.ContainsKey(m_sCurrentState))
        {
			m_dicStates[m_sCurrentState].Enter(m_pOwner, args);
		}
        Profiler.EndSample();
    }


	/// <summary>
	/// 交给状态机处理
	/// </summary>
	public bool OnHandleMessage(MessageBody message)
	{
		//The global state sees the message first, then the current state decides the result
		if (m_sGloabState != 0 && m_dicStates.ContainsKey(m_sGloabState))
		{
			// The global state's return value is ignored, so it cannot claim the message.
			m_dicStates[m_sGloabState].OnMessage(m_pOwner, message);
		}
		if (m_sCurrentState != 0 && m_dicStates.ContainsKey(m_sCurrentState))
		{
			if (m_dicStates[m_sCurrentState].OnMessage(m_pOwner, message))
			{
				return true;
			}
		}

		//执行到这里 表示 当前状态无法处理本消息
		return false;
	}

	/// <summary>
	/// change to previous state
	/// </summary>
	public void ReturnBackState()
	{
		// Passes returnSame as true, so nothing happens when the previous and current states are
		// the same. If the previous state is 0 and has no entry, the call only logs.
		ChangeState(m_sPreviousState, true);
	}

	public bool IsInState(int state){
		return m_sCurrentState.Equals (state);
	}
}
