-- Battle: the Lua globals the battles call (the panels they show and remove, the transition before a hero fight) and the battle UI events, in their plainest working form: each is recorded and logged.

-- The panels on screen, by name: the data each was shown with (true when none).
ShownUI = {}

-- A table's fields, sorted by key, as "k=v" (for the log).
local function Fields(t)
    local keys, parts = {}, {}
    for k in pairs(t) do keys[#keys + 1] = k end
    table.sort(keys, function(a, b) return tostring(a) < tostring(b) end)
    for _, k in ipairs(keys) do parts[#parts + 1] = tostring(k) .. "=" .. tostring(t[k]) end
    return "{" .. table.concat(parts, ",") .. "}"
end

function OnShowUI(name, data)
    ShownUI[name] = data or true
    local shown = data == nil and "" or " " .. (type(data) == "table" and Fields(data) or tostring(data))
    print("show UI " .. name .. shown)
end

function OnRemoveUI(name)
    if ShownUI[name] == nil then return end
    ShownUI[name] = nil
    print("remove UI " .. name)
end

-- BattleLua.HeroStartUI: the transition before a round plays, then the battle goes on.
function PlayTransitionCallBack(kind, callback)
    print("transition " .. tostring(kind))
    callback()
end

-- The battle UI events (BattleLua): "code_fields". The hero fight's rounds and results and the SLG's sides are logged; each event is kept, last first by code.
BattleEvents = {}
local logged = { ["503"] = { ["5"] = "round", ["9"] = "result", ["18"] = "heroes standing", ["19"] = "loss", ["20"] = "panels closed" },
                 ["505"] = { ["3"] = "side" } }

local function OnBattleUI(eventType)
    return function(text)
        local code = string.match(text, "^(%d+)") or "json"
        BattleEvents[eventType .. "_" .. code] = text
        local name = logged[eventType][code]
        if name then print("battle UI " .. name .. ": " .. text) end
    end
end

AddGameEventListener(503, OnBattleUI("503"))
AddGameEventListener(505, OnBattleUI("505"))


-- The report replies that reach Lua beside their C# handlers (NetworkManager.DispatchMessage): mails 450, report details
-- 104, arena fights 720, instance fights 1471. The reply last received, by id, for the report panels; logged.
ReportReplies = {}
for _, id in ipairs({ 450, 104, 720, 1471 }) do
    NetHandlers[id] = function(index, bytes)
        ReportReplies[id] = bytes
        print("report reply " .. id .. " (" .. #bytes .. " bytes)")
    end
end
