-- Rest: the Lua globals of the tutorial, the inner city, stories, effects and the day clock, required by GameStart.

-- EffectMgr.AddEffById / AddUIEffById: the effects table's row of that id (its path and times).
function GetEffectConifg(effectId)
    return ConfigRow("effects", tonumber(effectId))
end

-- NormalStoryMgr.QuitTalk: the story has ended (counted in StoriesEnded).
StoriesEnded = 0

function QuitStoryTalk()
    StoriesEnded = StoriesEnded + 1
    print("story ended")
end

-- UIFuncMgr.GetLangByName (the story's autoplay button): the text of a language id, as GetLan gives it.
function GetLang(id)
    return GetLan(id)
end

-- NewbieAutoModule: the tutorial's skip button is shown (1) or hidden (0).
function OnShowGuideSkip(show)
    GuideSkipShown = show
    print("guide skip", show)
end

-- InnerCityCamera: a tap on a building or icon (the index of its build position, -1 for none), on a locked area, and drags.
InnerCityLuaMgr = { taps = {} }

function InnerCityLuaMgr_OnClick(positionIndex)
    table.insert(InnerCityLuaMgr.taps, positionIndex)
    print("city tap", positionIndex)
end

function InnerCityLuaMgr_OnClickArea(areaId)
    InnerCityLuaMgr.area = areaId
    print("city area tap", areaId)
end

function InnerCityLuaMgr.DragStart() print("city drag start") end
function InnerCityLuaMgr.DragEnd() print("city drag end") end

-- GameComModule's day clock: a new day, and each hour of the server's day as it begins (kept in DayEvents, logged).
DayEvents = {}

local function DayEvent(text)
    table.insert(DayEvents, text)
    print(text)
end

AddGameEventListener(501, function() DayEvent("new day") end)
AddGameEventListener(502, function(hour) DayEvent("day time " .. hour) end)
