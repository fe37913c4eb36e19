/*
 * Destroys its GameObject once every ParticleSystem on it and its children has stopped. It then
 * calls the Lua function with its table and the C# callback, each if set.
 */
using UnityEngine;
using System;
using XLua;

public class ParticleAutoDestruction : MonoBehaviour
{
    ParticleSystem[] particleSystems;
    public LuaFunction luafunc;
    public LuaTable lua;
    public Action fun;

    void Start()
    {
        particleSystems = this.GetComponentsInChildren<ParticleSystem>();
    }

    void Update()
    {
        // With no systems found, the loop leaves this true, so the object is destroyed on its
        // first Update.
        bool isStopped = true;

        foreach (ParticleSystem ps in particleSystems)
        {
            if (!ps.isStopped)
            {
                isStopped = false;
            }
        }

        if (isStopped == true)
        {
            Destroy(gameObject);
            if(luafunc != null)
                luafunc.Call(lua);
            if (fun != null)
                fun();
        }
    }

}
