/*
 * End-to-end login tests on BootRig, whose server listens on loopback. Each test enters the game
 * through the player's path. It then pushes messages, drops or kicks the connection from the
 * server side, or removes the server. It watches the client's LoginState, its stage, the messages
 * the server received and Lua globals read through rig.Input.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Client2server;
using Game.Tests.Boot;
using GameFramework;
using UnityEngine;
using Xunit;

namespace Game.Tests.Login
{
    // Each test starts from the player's start with the server stand-in (HTTP and socket) on 127.0.0.1, and enters the game
    // as the player does: the start panel's Enter -> Lua Game.Start -> the socket -> ReqLogin -> the server's reply -> OnEnterGameRt.
    [Collection("Boot")]
    public class LoginTests
    {
        static GameStageMachine Stages { get { return Singleton<GameStageMachine>.Instance; } }

        /// <summary>
        /// Being in a stage counts only with LoginState 3, the last state seen during entry.
        /// </summary>
        static bool InStage(GameStageType type) { return NetworkManager.LoginState == 3 && Stages.GetCurStageType == type; }

        static (int session, int id, int seq, string body)[] Received(BootRig rig)
        {
            // Copies the server's record under a lock on rig.Tcp, as (session, id, sequence, body
            // text) tuples.
            lock (rig.Tcp) return rig.Tcp.Received.Select(r => (r.session, r.id, r.seq, Encoding.UTF8.GetString(r.body))).ToArray();
        }

        [Fact]
        public void Enter_connects_logs_in_and_enters_the_city_with_the_servers_world()
        {
            using (BootRig rig = new BootRig())
            {
                List<int> states = new List<int>();
                Assert.True(rig.EnterGame(() =>
                {
                    // Only changes of LoginState are recorded, so the list shows the sequence of
                    // states.
                    if (states.Count == 0 || states[states.Count - 1] != NetworkManager.LoginState) states.Add(NetworkManager.LoginState);
                    return InStage(GameStageType.City);
                }));
                Assert.Equal(new[] { 1, 2, 3 }, states);
                // Only the login message went out: session 1, id 101, sequence 0, body "{}".
                Assert.Equal(new[] { (1, 101, 0, "{}") }, Received(rig));
                RoleCache role = Singleton<CacheMgr>.Instance.Role;
                Assert.Equal((10001L, "Lord", "Local", 1), (role.PlayerId, role.PlayerName, role.ServerName, role.LordLevel));
                Assert.Equal(new Vector2(256, 256), role.MainCityPos);
                Assert.False(role.IsInGuide());
                Assert.Equal(FogState.Finish, Singleton<CacheMgr>.Instance.GameActivity.GetFogState(1));
                // The synced game time must be within a minute of the test machine's clock.
                Assert.InRange(Singleton<TimeUtil>.Instance.GetTime() - DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(), -60000, 60000);
            }
        }

        // DoEnterGame: guide step 0 (with the guide on) leads into the tutorial instead of the city.
        [Fact]
        public void Guide_step_zero_enters_the_tutorial()
        {
            using (BootRig rig = new BootRig())
            {
                // Sets the guide step the server sends in its world reply.
                rig.Tcp.World["guideStep"] = 0;
                Assert.True(rig.EnterGame(() => InStage(GameStageType.Newbie)));
                Assert.True(Singleton<CacheMgr>.Instance.Role.IsInGuide());
            }
        }

        [Fact]
        public void Messages_reach_their_CSharp_handler_decoded_or_Lua_with_their_sequence_and_Lua_sends_with_the_next()
        {
            using (BootRig rig = new BootRig())
            {
                Assert.True(rig.EnterGame(() => InStage(GameStageType.City)));
                // UpdateLandBelong has GameModule's handler, which stores the land it carries.
                UpdateLandBelong land = new UpdateLandBelong { Lands = new List<NewEveryLandInfo> { new NewEveryLandInfo { X = 5, Y = 7 } }, Dels = new List<CellPoint>() };
                // The server pushes a serialized 3014 carrying one land at (5,7).
                rig.Tcp.Push(3014, UpdateLandBelong.SerializeToBytes(land));
                Assert.True(rig.RunUntil(() => Singleton<CacheMgr>.Instance.BigMap.GetNewTileData(new Vector2(5, 7)) != null));

                // Input runs a Lua line in the game; this handler for 4242 stores the sequence and
                // body in Got.
                rig.Input("lua NetHandlers[4242] = function(index, bytes) Got = index .. ':' .. bytes end");
                rig.Tcp.Sessions.Single().Send(4242, 9, Encoding.UTF8.GetBytes("hey"));
                Assert.True(rig.RunUntil(() => rig.Input("lua return Got") == "[lua] 9:hey"));

                // SendMsg returns 1, the sequence it used after login's 0; the server then records
                // (1, 4243, 1, "ok").
                Assert.Equal("[lua] 1", rig.Input("lua return CS.ComLuaCaller.SendMsg(4243, 'ok')"));
                Assert.True(rig.RunUntil(() => Received(rig).Contains((1, 4243, 1, "ok"))));
            }
        }

        // The server closes the connection: 1.5 s later the client connects and logs in again, staying in its stage. With the
        // server gone, three tries 1.5 s apart, then the network dialog (0).
        [Fact]
        public void A_dropped_connection_reconnects_after_a_second_and_a_half_and_gives_up_after_three_tries()
        {
            using (BootRig rig = new BootRig())
            {
                Assert.True(rig.EnterGame(() => InStage(GameStageType.City)));
                rig.Tcp.Run("drop");
                float dropped = Time.unscaledTime;
                // The reconnect logs in again: a second message, on session 2, with its sequence
                // back at 0.
                Assert.True(rig.RunUntil(() => NetworkManager.LoginState == 3 && Received(rig).Length == 2));
                Assert.Equal((2, 101, 0, "{}"), Received(rig)[1]);
                Assert.InRange(Time.unscaledTime - dropped, 1.5f, 2.5f);
                // The client stays in the city, with no stage change recorded.
                Assert.Equal((GameStageType.City, GameStageType.None), (Stages.GetCurStageType, Stages.LastStageType));

                // Removing the server makes every reconnect try fail.
                rig.Tcp.Dispose();
                float gone = Time.unscaledTime;
                Assert.True(rig.RunUntil(() => rig.Input("lua return NetworkConfirm") == "[lua] 0"));
                // The range bounds the time from losing the server to the dialog.
                Assert.InRange(Time.unscaledTime - gone, 6f, 7.4f);
            }
        }

        // KickPlayerOffline (3371): GameModule's handler shows the network dialog (1); the connection closing then brings no reconnect.
        [Fact]
        public void A_kick_shows_the_logged_in_elsewhere_dialog_and_stops_reconnecting()
        {
            using (BootRig rig = new BootRig())
            {
                Assert.True(rig.EnterGame(() => InStage(GameStageType.City)));
                // GameModule's handler for the kick shows the dialog checked next.
                rig.Tcp.Run("kick 2");
                Assert.True(rig.RunUntil(() => rig.Input("lua return NetworkConfirm") == "[lua] 1"));
                rig.Tcp.Run("drop");
                float dropped = Time.unscaledTime;
                rig.RunUntil(() => Time.unscaledTime - dropped > 3);
                // Only the first login arrived: after the drop, no reconnect logged in.
                Assert.Single(Received(rig));
                // No session stays open on the server.
                Assert.Empty(rig.Tcp.Sessions);
            }
        }
    }
}
