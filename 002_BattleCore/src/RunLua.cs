/*
 * Runs the assigned Lua text in a new XLua environment, then times a million calls of the static
 * action delegate and logs the elapsed milliseconds.
 */
using System;
using System.Diagnostics;
using UnityEngine;
using XLua;

[LuaCallCSharp(XLua.GenFlag.No)]
public class RunLua : MonoBehaviour
{
    public TextAsset luaFile;
    public static Action action;

    public static void AddAction(Action luaFunc)
    {
        action += luaFunc;
    }

    // Start is called before the first frame update
    void Start()
    {
        LuaEnv luaEnv = new LuaEnv();
        luaEnv.DoString(luaFile.text);
        Stopwatch watch = new Stopwatch();
        watch.Start();
        for (int i = 0; i < 1000000; i++)
        {
            // AddAction must have run before this loop, because action stays null until a delegate
            // is added.
            action();
        }
        watch.Stop();
        UnityEngine.Debug.Log(watch.ElapsedMilliseconds);
    }
}
