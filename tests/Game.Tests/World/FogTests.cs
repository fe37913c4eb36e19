/*
 * Checks how MapOpenModule places its fogs and reports their state. OnInit registers a game-event
 * listener through Lua. Triggering EnterGameRt then lays out the fogs, so the area and centre
 * checks follow that event. The state checks call FogStateChanged and read the result back through
 * FogIsCanPrize, after a GameActivityCache has been set in CacheMgr.
 */
using GameFramework.EventSystem;
using UnityEngine;
using Xunit;

namespace Game.Tests.World
{
    [Collection("World")]
    public class FogTests
    {
        [Fact]
        public void Entering_the_game_lays_each_fog_over_its_square_around_one_centre()
        {
            var fog = new MapOpenModule();
            fog.OnInit();
            Assert.Contains("AddGameEventListener", WorldFixture.LuaCalls());
            Singleton<GameEventMgr>.Instance.TriggerEvent(GameEventType.EnterGameRt);

            // Fog 7 covers 3x3 tiles from (10,20), fog 8 4x4 tiles from (40,40).
            Assert.True(fog.IsInFogArea(new Vector2(12, 22)));
            // Fog 7 spans x 10..12, so x 13 is one past its edge.
            Assert.False(fog.IsInFogArea(new Vector2(13, 20)));
            Assert.True(fog.IsInFogArea(new Vector2(43, 40)));
            // Fog 8 spans 40..43, so (44,44) is just outside.
            Assert.False(fog.IsInFogArea(new Vector2(44, 44)));
            Assert.True(fog.IsFogCenter(new Vector2(11, 21)));
            // For fog 8's even side of 4, the centre is (41,41), the lower of the two middle
            // tiles, so (42,42) is not the centre.
            Assert.True(fog.IsFogCenter(new Vector2(41, 41)));
            Assert.False(fog.IsFogCenter(new Vector2(42, 42)));

            // The state Lua reports is what a click on the fog reads.
            CacheMgr.Instance.GameActivity = new GameActivityCache();
            fog.FogStateChanged(7, (int)FogState.CanPrize);
            // (12,20) lies in fog 7, so that id comes back.
            fog.FogIsCanPrize(new Vector2(12, 20), out bool canPrize, out int fogId);
            Assert.True(canPrize);
            Assert.Equal(7, fogId);
            fog.FogStateChanged(8, (int)FogState.Finish);
            // A finished fog still reports its id, with canPrize false.
            fog.FogIsCanPrize(new Vector2(40, 43), out canPrize, out fogId);
            Assert.False(canPrize);
            Assert.Equal(8, fogId);
        }
    }
}
