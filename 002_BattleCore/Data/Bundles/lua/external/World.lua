-- World: the globals that the stages and the world map call on the Lua side, in their plainest working form.

local GameLuaCaller = CS.GameLuaCaller
local WorldStage = CS.GameStageType.World

World = {
    -- The tile the view is centred on, as WorldActionMgr reports it.
    location = nil,
    -- Where the view goes once the world has loaded again (DelaySwitchWorldPos).
    pendingPos = nil,
    -- The march last shown in the force panel.
    forceLine = nil,
}

-- The pending switch, once the world stage has been entered (loaded).
function World.SwitchPending()
    local pos = World.pendingPos
    local stage = CS.GameStageMachine.Instance:GetCurStage()
    if pos and GameLuaCaller.GetStageType() == WorldStage and stage.IsLoadSceneDone then
        World.pendingPos = nil
        GameLuaCaller.SwitchPos(pos.x, pos.y, false, false, nil, nil)
    end
end

-- Entering a stage (Login.lua logs it): entering the world makes the pending switch.
local stageEntered = GameStageOnEnter
function GameStageOnEnter(stageType)
    stageEntered(stageType)
    World.SwitchPending()
end

-- Back to the world from another stage: the view goes to (x, y) once the world has loaded (at once if it has).
function DelaySwitchWorldPos(x, y)
    World.pendingPos = { x = x, y = y }
    print("world: back to " .. x .. "," .. y)
    World.SwitchPending()
end

-- The view's centre tile changed (the coordinates shown on the world's HUD).
function OnUpdateLocation(x, y)
    World.location = { x = x, y = y }
    print("world: location " .. x .. "," .. y)
end

-- The "loading the map" mark, shown while the map request 110 waits for its reply.
function OnShowReqMap(show)
    World.reqMapShown = show
end

-- The force panel of a march the view follows.
function ShowForceLine(line, uiPos, dir)
    World.forceLine = line
    print("world: following march " .. tostring(line.WalkOnlyId) .. " to " .. line.GotoX .. "," .. line.GotoY)
end

-- A boss's tile was clicked: its info panel.
function OpenMonsterInfo(x, y)
    print("world: monster info " .. x .. "," .. y)
end

-- Whether one of the player's own troops is at (x, y): a march of the player's that goes there.
function GetPosHasMyGroup(x, y)
    local me = CS.CacheMgr.Instance.Role.PlayerId
    local lines = CS.CacheMgr.Instance.WorldTroop.WalkLines:GetEnumerator()
    while lines:MoveNext() do
        local line = lines.Current.Value
        if line.PlayerId == me and line.GotoX == x and line.GotoY == y then
            return true
        end
    end
    return false
end

-- LuaMgr.GetLan: the text of a language id (the language's strings are by number), the id itself when it has none.
function GetLan(id, args)
    return Language and Language[tonumber(id)] or id
end

-- The icon of an official title (a city's CurrentPos) in the world's HUD package.
function GetTitleIconUrl(pos)
    return "ui://BigMapHud/Title" .. pos
end
