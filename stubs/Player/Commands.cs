// Stand-in for the player's input: typed lines act on the running game. "click NAME" clicks the UI object of that name (or the button of that title) on screen; "lua CHUNK" runs a line on the game's Lua side; "background on|off" sends the game to the background or brings it back.
using System;
using System.Collections.Generic;
using System.Text;
using FairyGUI;
using XLua;

namespace Player
{
    public static class Commands
    {
        // Runs one line; null while its target is not there yet (the object not on screen, the Lua side not started: the caller
        // tries again on a later frame), else what it did.
        public static string Run(string line)
        {
            line = line.Trim();
            int space = line.IndexOf(' ');
            string verb = space < 0 ? line : line.Substring(0, space);
            string rest = space < 0 ? "" : line.Substring(space + 1).Trim();
            try
            {
                if (verb == "click") return Click(rest);
                if (verb == "lua") return Lua(rest);
                if (verb == "background") { UnityEngine.PlayerLoop.SetPaused(rest != "off"); return "[player] background " + (rest != "off" ? "on" : "off"); }
            }
            catch (Exception e)
            {
                return "[player] " + line + ": " + (e.InnerException ?? e).Message;
            }
            return line.Length == 0 ? "" : "[player] unknown input: " + line + " (click NAME | lua CHUNK | background on|off)";
        }

        // Fires the click of the first object shown on screen whose name (or, for a button, title) is the text, as a tap on it does.
        static string Click(string name)
        {
            GObject target = null;
            foreach (GComponent root in Roots()) if ((target = FindOnScreen(root, name)) != null) break;
            if (target == null) return null;
            target.onClick.Call();
            return "[player] clicked " + name;
        }

        // The UI on screen: GRoot's, then each scene UIPanel's.
        static IEnumerable<GComponent> Roots()
        {
            yield return GRoot.inst;
            foreach (UIPanel panel in UnityEngine.Object.FindObjectsOfType<UIPanel>()) yield return panel.ui;
        }

        public static GObject FindOnScreen(GComponent parent, string name)
        {
            for (int i = 0; i < parent.numChildren; i++)
            {
                GObject child = parent.GetChildAt(i);
                if (!child.onStage) continue;
                if (child.name == name || (child is GButton b && b.title == name)) return child;
                if (child is GComponent com && FindOnScreen(com, name) is GObject found) return found;
            }
            return null;
        }

        // What is shown on screen, in tree order: the buttons, "name(title)", and the texts, name"text".
        public static void Screen(StringBuilder buttons, StringBuilder texts)
        {
            foreach (GComponent root in Roots()) Screen(root, buttons, texts);
        }

        static void Screen(GComponent parent, StringBuilder buttons, StringBuilder texts)
        {
            for (int i = 0; i < parent.numChildren; i++)
            {
                GObject child = parent.GetChildAt(i);
                if (!child.onStage) continue;
                if (child is GButton b) buttons.Append(' ').Append(b.name).Append('(').Append(b.title).Append(')');
                else if (child is GComponent com) Screen(com, buttons, texts);
                else if (child is GTextField t && !string.IsNullOrEmpty(t.text)) texts.Append(' ').Append(t.name).Append('"').Append(t.text).Append('"');
            }
        }

        // The chunk runs through the game's Lua global "load"; an expression's values are returned.
        static string Lua(string chunk)
        {
            if (!LuaMgr.Inited) return null;
            LuaFunction load = Singleton<LuaMgr>.Instance.GetFuncByName<LuaFunction>("load");
            object[] compiled = load.Call("return " + chunk, "=input");
            if (!(compiled[0] is LuaFunction)) compiled = load.Call(chunk, "=input");
            if (!(compiled[0] is LuaFunction f)) return "[lua] " + compiled[1];
            object[] results = f.Call();
            return "[lua]" + (results.Length == 0 ? " ok" : " " + string.Join("\t", Array.ConvertAll(results, r => r == null ? "nil" : r.ToString())));
        }
    }
}
