// Stand-in for xLua's builtin "rapidjson" module: decode and encode between JSON text and Lua values, on System.Text.Json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using static XLua.LuaDLL;

namespace XLua
{
    static class RapidJson
    {
        const int MaxDepth = 128;

        /// <summary>
        /// Only decode and encode are registered in this stub, while the lua-rapidjson module that
        /// xLua builds in also provides functions such as load and dump and the rapidjson.null
        /// value.
        /// </summary>
        internal static int Open(IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            Lua.lua_newtable(L);
            translator.PushCSFunction(L, Decode);
            Lua.lua_setfield(L, -2, "decode");
            translator.PushCSFunction(L, Encode);
            Lua.lua_setfield(L, -2, "encode");
            return 1;
        }

        /// <summary>
        /// decode(text): the Lua value of the JSON text (objects and arrays as tables, null as
        /// nil), or nil and the parse error.
        /// </summary>
        static int Decode(IntPtr L)
        {
            byte[] text = Lua.lua_tobytes(L, 1);
            if (text == null)
                return Lua.luaL_error(L, "bad argument #1 to 'decode' (string expected)");
            JsonDocument doc;
            try
            {
                doc = JsonDocument.Parse(text, new JsonDocumentOptions { MaxDepth = MaxDepth });
            }
            catch (JsonException e)
            {
                Lua.lua_pushnil(L);
                Lua.lua_pushstring(L, e.Message);
                return 2;
            }
            using (doc)
                PushElement(L, doc.RootElement);
            return 1;
        }

        static void PushElement(IntPtr L, JsonElement e)
        {
            Lua.lua_checkstack(L, 3);
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    Lua.lua_newtable(L);
                    foreach (JsonProperty p in e.EnumerateObject())
                    {
                        Lua.lua_pushstring(L, p.Name);
                        PushElement(L, p.Value);
                        Lua.lua_rawset(L, -3);
                    }
                    break;
                case JsonValueKind.Array:
                    Lua.lua_createtable(L, e.GetArrayLength(), 0);
                    int i = 1;
                    foreach (JsonElement item in e.EnumerateArray())
                    {
                        PushElement(L, item);
                        Lua.lua_rawseti(L, -2, i++);
                    }
                    break;
                case JsonValueKind.String:
                    Lua.lua_pushstring(L, e.GetString());
                    break;
                case JsonValueKind.Number:
                    long l;
                    if (e.TryGetInt64(out l))
                        Lua.lua_pushinteger(L, l);
                    else
                        Lua.lua_pushnumber(L, e.GetDouble());
                    break;
                case JsonValueKind.True:
                    Lua.lua_pushboolean(L, true);
                    break;
                case JsonValueKind.False:
                    Lua.lua_pushboolean(L, false);
                    break;
                // A JSON null becomes nil in this stub, so a null array element leaves a hole and
                // a null member is absent from its table, whereas lua-rapidjson decodes null to
                // the rapidjson.null sentinel.
                default:
                    Lua.lua_pushnil(L);
                    break;
            }
        }

        /// <summary>
        /// encode(value[, option]): JSON text of the value. A table whose keys are exactly 1..n
        /// (n > 0) is an array, any other table an object with its keys as strings; option
        /// {pretty = true, sort_keys = true} indents and orders the keys.
        /// </summary>
        static int Encode(IntPtr L)
        {
            bool pretty = false, sortKeys = false;
            if (Lua.lua_istable(L, 2))
            {
                Lua.lua_getfield(L, 2, "pretty");
                pretty = Lua.lua_toboolean(L, -1);
                Lua.lua_getfield(L, 2, "sort_keys");
                sortKeys = Lua.lua_toboolean(L, -1);
                Lua.lua_pop(L, 2);
            }
            using (MemoryStream ms = new MemoryStream())
            {
                using (Utf8JsonWriter w = new Utf8JsonWriter(ms, new JsonWriterOptions
                {
                    Indented = pretty,
                    Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
                    SkipValidation = true
                }))
                {
                    string err = Write(L, w, 1, sortKeys, 0);
                    if (err != null)
                        return Lua.luaL_error(L, err);
                }
                Lua.lua_pushstring(L, ms.ToArray());
            }
            return 1;
        }

        static string Write(IntPtr L, Utf8JsonWriter w, int index, bool sortKeys, int depth)
        {
            index = Lua.lua_absindex(L, index);
            switch (Lua.lua_type(L, index))
            {
                case LuaTypes.LUA_TNIL:
                case LuaTypes.LUA_TNONE:
                    w.WriteNullValue();
                    return null;
                case LuaTypes.LUA_TBOOLEAN:
                    w.WriteBooleanValue(Lua.lua_toboolean(L, index));
                    return null;
                case LuaTypes.LUA_TNUMBER:
                    if (Lua.lua_isinteger(L, index) != 0)
                        w.WriteNumberValue(Lua.lua_tointegerx(L, index, IntPtr.Zero));
                    else
                    {
                        double d = Lua.lua_tonumber(L, index);
                        if (double.IsNaN(d) || double.IsInfinity(d))
                            return "rapidjson.encode: cannot encode " + d;
                        w.WriteNumberValue(d);
                    }
                    return null;
                case LuaTypes.LUA_TSTRING:
                    w.WriteStringValue(Lua.lua_tostring(L, index));
                    return null;
                case LuaTypes.LUA_TTABLE:
                    if (depth >= MaxDepth)
                        return "rapidjson.encode: nesting too deep";
                    Lua.lua_checkstack(L, 4);
                    return IsArray(L, index) ? WriteArray(L, w, index, sortKeys, depth) : WriteObject(L, w, index, sortKeys, depth);
                default:
                    return "rapidjson.encode: cannot encode a " + Lua.lua_type(L, index);
            }
        }

        static bool IsArray(IntPtr L, int index)
        {
            long n = (long)Lua.lua_rawlen(L, index);
            if (n == 0)
                return false;
            long count = 0;
            Lua.lua_pushnil(L);
            while (Lua.lua_next(L, index) != 0)
            {
                Lua.lua_pop(L, 1);
                count++;
                if (Lua.lua_isinteger(L, -1) == 0)
                {
                    Lua.lua_pop(L, 1);
                    return false;
                }
            }
            return count == n;
        }

        static string WriteArray(IntPtr L, Utf8JsonWriter w, int index, bool sortKeys, int depth)
        {
            long n = (long)Lua.lua_rawlen(L, index);
            w.WriteStartArray();
            for (long i = 1; i <= n; i++)
            {
                Lua.lua_rawgeti(L, index, i);
                string err = Write(L, w, -1, sortKeys, depth + 1);
                Lua.lua_pop(L, 1);
                if (err != null)
                    return err;
            }
            w.WriteEndArray();
            return null;
        }

        static string WriteObject(IntPtr L, Utf8JsonWriter w, int index, bool sortKeys, int depth)
        {
            // Keys are collected first (as strings), then each value is fetched by its key.
            List<KeyValuePair<string, int>> keys = new List<KeyValuePair<string, int>>();
            Lua.lua_newtable(L);
            int keyTable = Lua.lua_gettop(L);
            int n = 0;
            Lua.lua_pushnil(L);
            while (Lua.lua_next(L, index) != 0)
            {
                Lua.lua_pop(L, 1);
                LuaTypes kt = Lua.lua_type(L, -1);
                if (kt != LuaTypes.LUA_TSTRING && kt != LuaTypes.LUA_TNUMBER)
                    continue;
                keys.Add(new KeyValuePair<string, int>(Lua.lua_tostring(L, -1), ++n));
                Lua.lua_pushvalue(L, -1);
                Lua.lua_rawseti(L, keyTable, n);
            }
            if (sortKeys)
                keys.Sort((a, b) => string.CompareOrdinal(a.Key, b.Key));
            w.WriteStartObject();
            foreach (KeyValuePair<string, int> key in keys)
            {
                w.WritePropertyName(key.Key);
                Lua.lua_rawgeti(L, keyTable, key.Value);
                Lua.lua_rawget(L, index);
                string err = Write(L, w, -1, sortKeys, depth + 1);
                Lua.lua_pop(L, 1);
                if (err != null)
                {
                    Lua.lua_settop(L, keyTable - 1);
                    return err;
                }
            }
            w.WriteEndObject();
            Lua.lua_settop(L, keyTable - 1);
            return null;
        }
    }
}
