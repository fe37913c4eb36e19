/*
 * Destroys its GameObject once duration seconds of scaled game time have passed since Init. Before
 * that it calls the Lua function with its table and the C# callback, each if set. Nothing happens
 * before Init, even with duration set in the Inspector.
 */
using UnityEngine;
using System;
using XLua;

public class EffAutoDestroy : MonoBehaviour
{
    ParticleSystem[] particleSystems;
    LuaFunction luafunc;
    LuaTable lua; 
    Action func; 

    public float duration;
    public float initTime;

    bool mb_work;

	// Use this for initialization
	void Start ()
    {
	    
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (!mb_work)
            return;

        if (Time.time - initTime >= this.duration)
        {
            mb_work = false; 
            if(luafunc != null)
                luafunc.Call(lua);
            if (func != null)
                func();

            UnityEngine.Object.Destroy(this.gameObject);
        }
	}

    public void Init(LuaFunction _luaFunc, LuaTable _luaTable, float _duration)
    {
        luafunc = _luaFunc;
        lua = _luaTable;
        duration = _duration;
        // Calling either Init again restarts the countdown from the current time.
        initTime = Time.time;
        mb_work = true;
    }

    public void Init(Action funcallBack, float _duration)
    {
        func = funcallBack;
        duration = _duration;
        initTime = Time.time;
        mb_work = true;
    }
}
