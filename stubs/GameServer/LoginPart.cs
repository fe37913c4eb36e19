// Stand-in for the game server's login: answers the client's enter-game request from the server's world, and kicks the player off when told to.
using System;
using System.Text;
using System.Text.Json.Nodes;
using Client2server;

namespace GameServer
{
    public static class LoginPart
    {
        /// <summary>
        /// The enter-game request and its reply share one id, as the game's other requests and replies do (MsgId); both
        /// bodies are JSON, which the client's Lua side writes and reads with its rapidjson builtin.
        /// </summary>
        public const int EnterGame = 101;

        /// <summary>The world's fields that the reply carries, beside the server's time.</summary>
        static readonly string[] Fields = { "serverInfo", "playerId", "playerName", "kingLv", "cityInfo", "allianceMarks", "guideStep", "fogs" };

        public static void Register(TcpPart tcp)
        {
            tcp.On(EnterGame, (from, seq, body) => from.Send(EnterGame, seq, Reply(tcp.World, body)));
            tcp.Command("kick", a =>
            {
                KickPlayerOffline kick = new KickPlayerOffline { Reason = a.Length > 0 ? int.Parse(a[0]) : 0 };
                tcp.Push(3371, KickPlayerOffline.SerializeToBytes(kick));
                return "pushed KickPlayerOffline (3371) to " + tcp.Sessions.Count + " session(s)";
            });
        }

        /// <summary>The reply: the server's time in milliseconds since 1970 and the player's part of the world.</summary>
        static byte[] Reply(JsonObject world, byte[] request)
        {
            JsonObject reply = new JsonObject { ["time"] = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() };
            foreach (string field in Fields) reply[field] = world[field]?.DeepClone();
            Console.WriteLine("[server] enter game: player " + world["playerId"] + ", guide step " + world["guideStep"]);
            return Encoding.UTF8.GetBytes(reply.ToJsonString());
        }
    }
}
