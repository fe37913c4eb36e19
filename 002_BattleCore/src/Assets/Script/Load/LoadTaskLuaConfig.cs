/*
 * Load task configured from a Lua table; it finishes two updates after loadDone becomes true and
 * then advances the queue.
 */
using System;
using XLua;
using UnityEngine;

namespace Assets.Script.Load
{
    public class LoadTaskLuaConfig : LoadTaskBase
    {
        LuaTable _luaConfigSelf;
        string _fileName;
        bool _keyIsNum;

        bool loadDone = false;
        int delay = 0;

        public LoadTaskLuaConfig()
        {
        }

        public void Init(LuaTable luaConfigSelf)
        {
            _luaConfigSelf = luaConfigSelf;
            _fileName = luaConfigSelf["fileName"] as string;
            // keyIsNum counts as true only for the exact string "true"; a missing field or a
            // non-string value yields false.
            string keyIsNumStr = luaConfigSelf["keyIsNum"] as string;
            if (null != keyIsNumStr && keyIsNumStr.Equals("true"))
            {
                _keyIsNum = true;
            }
            else
            {
                _keyIsNum = false;
            }
        }

        public override void StartTask()
        {
            loadDone = false;
            delay = 0;
        }

        public override void UpdateTask()
        {
            if (!loadDone)
            {
                return;
            }

            // Example: once loadDone is set, the first update makes delay 1 and waits, and the
            // second makes it 2 and calls EndTask.
            delay++;
            if (delay > 1)
            {
                loadDone = false;
                delay = 0;
                EndTask();
            }
        }
    }
}
