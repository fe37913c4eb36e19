-- GameStart: the game's Lua side, required by LuaMgr.Init. It holds the globals that the C# side calls, in their plainest working form.

-- Lua's print goes to the game's log.
function print(...)
    local parts = table.pack(...)
    for i = 1, parts.n do parts[i] = tostring(parts[i]) end
    CS.UnityEngine.Debug.Log("[lua] " .. table.concat(parts, "\t"))
end

-- The row of a config table (DataTable/<name>.lua, see LuaConfigParser) whose index key is key, by field name; nil when there is none.
function ConfigRow(name, key)
    local t = require("DataTable." .. name)
    local n = t.index[key]
    if n == nil then return nil end
    local row = {}
    for i, field in ipairs(t.fields) do row[field] = t[n][i] end
    return row
end

-- BasicLoader.GetValue: the value of the basic table's row of that key, "" when there is none.
function GetBasicConfig(key)
    local row = ConfigRow("basic", key)
    return row and row.value or ""
end

-- The UI strings of the language, by hash, that UIFuncMgr.SetStringsSource hands back.
function SetLanguage(strings)
    Language = strings
    print("language set")
end

-- The game's events on the Lua side: the listeners (LuaEventMgr's C# delegates among them) by event type.
local listeners = {}

function AddGameEventListener(eventType, listener)
    listeners[eventType] = listeners[eventType] or {}
    table.insert(listeners[eventType], listener)
end

function RemoveGameEventListener(eventType, listener)
    for i, l in ipairs(listeners[eventType] or {}) do
        if l == listener then
            table.remove(listeners[eventType], i)
            return
        end
    end
end

function DispatchEvent(eventType, param)
    for _, l in ipairs(listeners[tonumber(eventType)] or {}) do l(param) end
end

CsCallGame = {}

-- NetworkManager.Init: the network side is ready; the login connects later.
function CsCallGame.NetworkStart()
    print("network ready")
end

require "Login"
require "Rest"
require "Battle"
require "World"

CS.ComLuaCaller.SetStringsSource("Chinese")
print("GameStart loaded")
