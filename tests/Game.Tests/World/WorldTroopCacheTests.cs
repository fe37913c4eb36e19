/*
 * Tests WorldTroopCache in two ways. Lines are kept by WalkOnlyId and found by GroupId, and a line
 * expires once its OverTime is behind the synced server time. The 3140 march push adds a line to
 * the cache held by CacheMgr and removes it again.
 */
using Client2server;
using Xunit;

namespace Game.Tests.World
{
    [Collection("World")]
    public class WorldTroopCacheTests
    {
        static WalkRobot Walk(long id, long group, int overMs) => new WalkRobot { WalkOnlyId = id, GroupId = group, OverTime = overMs };

        [Fact]
        public void Lines_are_kept_by_id_found_by_group_and_dropped_once_their_time_is_over()
        {
            var cache = new WorldTroopCache();
            // AddLineCache returns false for a new id and true when it replaces a line with the
            // same id.
            Assert.False(cache.AddLineCache(Walk(1, 10, 5500)));
            Assert.False(cache.AddLineCache(Walk(2, 20, 9000)));
            // The same id again replaces the line.
            Assert.True(cache.AddLineCache(Walk(1, 11, 5500)));
            Assert.Equal(2, cache.WalkLines.Count);
            Assert.Equal(1, cache.GetWalkDataByGroupId(11).WalkOnlyId);
            Assert.Null(cache.GetWalkDataByGroupId(10));

            // Server time 6 s: the line ending at 5.5 s is over, the one ending at 9 s is not.
            Singleton<TimeUtil>.Instance.SyncTime(6000);
            Assert.Equal(new long[] { 1 }, cache.GetOutTimeLine());
            Singleton<TimeUtil>.Instance.SyncTime(5000);
            // At 5 s neither 5500 nor 9000 has passed.
            Assert.Empty(cache.GetOutTimeLine());
            // Resets the synced time to the local clock, so later tests in the shared World
            // collection see the ordinary time.
            Singleton<TimeUtil>.Instance.SyncTime(Singleton<TimeUtil>.Instance.GetLocalTime());
        }
    
        [Fact]
        public void The_march_push_adds_and_removes_a_line()
        {
            // A fresh cache stands in for the shared one, so lines left by other tests cannot
            // match id 3.
            CacheMgr.Instance.WorldTroop = new WorldTroopCache();
            var walk = Walk(3, 30, 9000);
            WorldObjsMgr.Instance.HandlerUpdateWalkRobot(new WalkRobotShow { ShowTye = (int)SGF3140.ARMY_STATUS.ADD, WalkRobots = walk });
            Assert.Same(walk, CacheMgr.Instance.WorldTroop.GetWalkData(3));
            WorldObjsMgr.Instance.HandlerUpdateWalkRobot(new WalkRobotShow { ShowTye = (int)SGF3140.ARMY_STATUS.DEL, WalkRobots = walk });
            Assert.Null(CacheMgr.Instance.WorldTroop.GetWalkData(3));
        }
    }
}
