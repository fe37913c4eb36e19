using Client2server;
using UnityEngine;
using Xunit;

namespace Game.Tests.World
{
    [Collection("World")]
    public class MarchTests
    {
        const long Me = 5, MyAlliance = 50, OtherAlliance = 60;

        public MarchTests()
        {
            CacheMgr.Instance.Role = new RoleCache { PlayerId = Me, MAllianceInfo = new AllianceInfo { Id = MyAlliance } };
            CacheMgr.Instance.Role.MainCityPos = new Vector2(30, 30);
            WorldFixture.UseBigMap();
        }

        static WalkRobot Walk(long player, long alliance, long target = 0, int goX = 100, int goY = 0, int runType = 3) => new WalkRobot
        {
            PlayerId = player, AllianceId = alliance, TargetAllianceId = target, StartX = 10, StartY = 20, GotoX = goX, GotoY = goY, GoRunType = runType,
        };

        [Fact]
        public void A_march_is_mine_allied_hostile_or_neutral()
        {
            Assert.Equal(1, MarchControl.GetLineType(Walk(Me, MyAlliance)));
            Assert.Equal(2, MarchControl.GetLineType(Walk(6, MyAlliance)));
            // Allied and marching on another alliance: still allied.
            Assert.Equal(2, MarchControl.GetLineType(Walk(6, MyAlliance, OtherAlliance)));
            // Another alliance marching on mine, on my city, or where my own troops are (Lua's answer): hostile.
            Assert.Equal(3, MarchControl.GetLineType(Walk(7, OtherAlliance, MyAlliance)));
            Assert.Equal(3, MarchControl.GetLineType(Walk(7, OtherAlliance, goX: 30, goY: 30)));
            Assert.Equal(3, MarchControl.GetLineType(Walk(7, OtherAlliance, goX: 77, goY: 77)));
            Assert.Equal(0, MarchControl.GetLineType(Walk(7, OtherAlliance, goX: 78, goY: 77)));
            Assert.Equal(MapDefine.LineColorEnemy, MarchControl.GetLineColor(Walk(7, OtherAlliance, MyAlliance)));
            Assert.Equal(MapDefine.LineColorOther, MarchControl.GetLineColor(Walk(7, OtherAlliance)));
        }

        [Fact]
        public void A_marchs_skin_follows_its_kind_and_side()
        {
            // An attack: the attack skins, by side.
            Assert.Equal(MapDefine.ArmySkinAttack[1], MarchControl.GetSkinFrameId(Walk(Me, MyAlliance), 0));
            Assert.Equal(MapDefine.ArmySkinAttack[0], MarchControl.GetSkinFrameId(Walk(7, OtherAlliance, goX: 78), 0));
            // A mass march: the mass skins, but my own alliance's mass looks like an attack.
            Assert.Equal(MapDefine.ArmySkinMass[0], MarchControl.GetSkinFrameId(Walk(7, OtherAlliance, goX: 78, runType: 2), 0));
            Assert.Equal(MapDefine.ArmySkinAttack[2], MarchControl.GetSkinFrameId(Walk(6, MyAlliance, runType: 2), 0));
            var joined = Walk(Me, MyAlliance, runType: 7);
            joined.MassId = 9;
            Assert.Equal(MapDefine.ArmySkinMass[1], MarchControl.GetSkinFrameId(joined, 0));
            // Gathering: the first four skins going out, the last four coming home.
            var gather = Walk(Me, MyAlliance, runType: 4);
            Assert.Equal(MapDefine.ArmySkinGather[1], MarchControl.GetSkinFrameId(gather, 0));
            gather.IsGetResHome = 1;
            Assert.Equal(MapDefine.ArmySkinGather[5], MarchControl.GetSkinFrameId(gather, 0));
            // An unknown kind looks like an attack.
            Assert.Equal(MapDefine.ArmySkinAttack[1], MarchControl.GetSkinFrameId(Walk(Me, MyAlliance, runType: 99), 0));
        }

        [Fact]
        public void A_walk_helper_places_the_march_on_the_map_in_seconds()
        {
            var walk = Walk(Me, MyAlliance, goX: 104, goY: 104);
            walk.StartTime = 1500;
            walk.OverTime = 61500;
            var helper = new WalkRobotHelper(walk);
            Assert.Equal(1.5, helper.StartSec);
            Assert.Equal(61.5, helper.EndSec);
            Assert.Equal(1, helper.LineType);
            Assert.Equal(Vector2.Distance(new Vector2(10, 20), new Vector2(104, 104)), helper.MapLen, 3);
            // Points stand half a tile above their map point, except on a wonder's NPC block.
            Assert.Equal(new Vector2(-10, -14.5f), helper.WorldStartPos);
            Assert.Equal(new Vector2(0, -104), helper.WorldEndPos);
        }
    }
}
