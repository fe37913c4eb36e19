-- Login: the network side of the game's Lua: entering the game (connect, login request, its reply), the dispatch of
-- the server's messages that reach Lua, and the network dialog.
local rapidjson = require "rapidjson"

-- The enter-game request and its reply share one message id; both bodies are JSON.
MsgEnterGame = 101

-- The handlers of the messages that reach Lua, by message id: function(index, bytes), index being the message's
-- sequence number and bytes its body. Each area fills in its own from its module.
NetHandlers = NetHandlers or {}

-- Lua gets every message that no C# handler takes (and a few that C# takes too).
function HandleRecvNetworkMsg(id, index, bytes)
    local handler = NetHandlers[id]
    if handler then
        handler(index, bytes)
    else
        print("message " .. id .. " (" .. index .. ", " .. #bytes .. " bytes) has no handler")
    end
end

Game = Game or {}
CsCallGame = CsCallGame or {}

-- The start panel's Enter: connect to the first game server that the server list gave, at the game port of the
-- start scene; once connected the C# side asks for the login (CsCallGame.ReqLogin).
function Game.Start()
    local server = CS.GameResMgr.CurServerAddress[0]
    local port = tonumber(CS.GameMain.Instance.ServerPort)
    print("enter game: connect to " .. server.Name .. " at " .. server.IP .. ":" .. port)
    CS.GameLuaCaller.OnClickEnterGame(server.IP, port)
end

-- Connected: ask to enter the game.
function CsCallGame.ReqLogin()
    local index = CS.ComLuaCaller.SendMsg(MsgEnterGame, rapidjson.encode({}))
    print("login request sent (" .. index .. ")")
end

-- The reply: the server's time, the player, the city, alliance marks, guide step and fogs, handed to the C# side,
-- which enters the game (the guide is on: step 0 leads into the tutorial).
NetHandlers[MsgEnterGame] = function(index, bytes)
    local rt = rapidjson.decode(bytes)
    print("entered game (reply " .. index .. "): player " .. rt.playerId .. " " .. rt.playerName .. ", guide step " .. rt.guideStep)
    CS.GameLuaCaller.IsOpenGuide(true)
    CS.GameLuaCaller.OnEnterGameRt(rt)
end

-- The network dialog: kind 0 the connection is lost (its button tries again), 1 the player was logged in elsewhere.
function ShowNetworkConfirm(kind)
    NetworkConfirm = kind
    print("network dialog " .. kind .. (kind == 1 and ": logged in elsewhere" or ": connection lost"))
end

function CloseNetworkConfirm()
    NetworkConfirm = nil
    print("network dialog closed")
end

-- The dialog's button: connect again (the dialog closes once the network is there).
function NetworkConfirmOK()
    CS.ComLuaCaller.TryConnectNetwork()
end

function NetworkUnload()
    NetworkConfirm = nil
    print("network unloaded")
end

-- The stage machine's hooks (GameStage.cs), which entering the game reaches first: the stage the game is in, logged.
function GameStageBegin(stageType)
    CurStage = tostring(stageType)
    print("stage begins: " .. CurStage)
end

function GameStageLoadSceneDone(stageType)
    print("stage scene loaded: " .. tostring(stageType))
end

function GameStageOnEnter(stageType)
    print("stage entered: " .. tostring(stageType))
end

function GameStageOnLeave(stageType)
    print("stage left: " .. tostring(stageType))
end

-- Logged in again (after a reconnect) while in a stage.
function GameStageOnReLogin(stageType)
    print("logged in again in stage " .. tostring(stageType))
end
