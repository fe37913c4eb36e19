using System;
using Game.Tests.Boot;
using Xunit;

namespace Game.Tests.Rest
{
    /// <summary>A boot to the start panel's Enter button, with the game's Lua side at hand.</summary>
    internal static class RestRig
    {
        public static BootRig Boot()
        {
            BootRig rig = new BootRig();
            Assert.True(rig.RunUntil(BootRig.EnterShown, "BtnOK"));
            return rig;
        }

        /// <summary>Runs a line of Lua as the player's input does and gives what it returns.</summary>
        public static string Lua(this BootRig rig, string chunk)
        {
            string result = rig.Input("lua " + chunk);
            Assert.StartsWith("[lua]", result);
            return result.Substring(6);
        }

        /// <summary>Runs frames until the Lua expression is true.</summary>
        public static void UntilLua(this BootRig rig, string condition)
        {
            Assert.True(rig.RunUntil(() => rig.Lua("(" + condition + ") and true or false") == "True"), condition);
        }

        /// <summary>
        /// The server's enter-game reply (the world's player, out of the guide unless guideStep is 0) at this server time in
        /// milliseconds, handed to Login.lua's handler as the socket would.
        /// </summary>
        public static void Reply(this BootRig rig, long serverTime, int guideStep)
        {
            rig.Lua("NetHandlers[101](0, '{\"time\":" + serverTime + ",\"serverInfo\":{\"serverId\":\"1\",\"serverName\":\"Local\"},\"playerId\":1,\"playerName\":\"p\",\"kingLv\":1,\"cityInfo\":[],\"allianceMarks\":[],\"fogs\":[],\"guideStep\":" + guideStep + "}')");
        }
    }
}
