using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Game.Tests.Boot;
using GameFramework;
using UnityEngine;
using Xunit;

namespace Game.Tests.Rest
{
    [Collection("Boot")]
    public class ServiceTests
    {
        static AudioSource Source(string name) { return GameObject.Find(name).GetComponent<AudioSource>(); }

        // SoundMgr: the login music from the start, the city's music when the stage changes; the music volume set from Lua
        // and saved, and the frame-rate setting, are what the next start finds.
        [Fact]
        public void MusicFollowsTheStageAndSettingsOutliveARestart()
        {
            using (BootRig rig = RestRig.Boot())
            {
                AudioSource bgm = Source("BGM_AudioSound");
                Assert.True(rig.RunUntil(() => bgm.isPlaying && bgm.clip.name == "login"));
                rig.Lua("CS.GameLuaCaller.ChangeStage(CS.GameStageType.City)");
                Assert.True(rig.RunUntil(() => bgm.isPlaying && bgm.clip.name == "city"));

                rig.Lua("CS.GameLuaCaller.SetSoundVolume(1, 0.25); CS.GameLuaCaller.SaveVolume(); CS.GameLuaCaller.SetPlayerPrefs('targetFrameRate', '0')");
                Assert.Equal(30, Application.targetFrameRate);
                rig.Restart();
                Assert.True(rig.RunUntil(BootRig.EnterShown, "BtnOK"));
                Assert.Equal(0.25f, Source("BGM_AudioSound").volume);
                Assert.Equal("0.25", rig.Lua("CS.GameLuaCaller.GetSoundVolume(1)"));
                Assert.Equal(15, Application.targetFrameRate);
            }
        }

        // An effect sound of func 2 pauses the music for its clip's length (a timer of the Others time model), then the
        // music that was playing comes back; muting the music disables its source.
        [Fact]
        public void AJinglePausesTheMusicUntilItEnds()
        {
            using (BootRig rig = RestRig.Boot())
            {
                AudioSource bgm = Source("BGM_AudioSound");
                Assert.True(rig.RunUntil(() => bgm.isPlaying));
                rig.Lua("CS.GameLuaCaller.PlaySound(100004)");
                Assert.True(rig.RunUntil(() => !bgm.isPlaying));
                float paused = Time.time;
                Assert.True(rig.RunUntil(() => bgm.isPlaying && bgm.clip.name == "login"));
                Assert.InRange(Time.time - paused, 0.89f, 1.2f);

                rig.Lua("CS.GameLuaCaller.SetSoundVolume(1, 0)");
                Assert.False(bgm.enabled);
            }
        }

        // LuaTimerMgr, TimerComp and ModelTimerMgr called from Lua fire on time and as many times as asked; the model timer
        // runs on its time model's scale; TimerManager's one-shot timer delays each step of an AETaskList.
        [Fact]
        public void TimersFireOnTimeScaledWhereTheyAre()
        {
            using (BootRig rig = RestRig.Boot())
            {
                rig.Lua("fired = {}; start = CS.UnityEngine.Time.time");
                rig.Lua("CS.GameLuaCaller.AddLuaTimer(0.5, 2, function() table.insert(fired, 'lua ' .. (CS.UnityEngine.Time.time - start)) end, nil)");
                rig.Lua("com = CS.FairyGUI.GComponent(); CS.GameLuaCaller.AddTimer(com, 300, 2, nil, function() table.insert(fired, 'comp ' .. (CS.UnityEngine.Time.time - start)) end, nil)");
                MonoBehaviourSingleton<TimeScaleMgr>.Instance.ChangeScale(TimeModel.Hero, 4);
                rig.Lua("CS.GameLuaCaller.AddModelTimer(2, function() table.insert(fired, 'model ' .. (CS.UnityEngine.Time.time - start)) end, 2, 'test')");
                rig.UntilLua("#fired == 5 and CS.UnityEngine.Time.time - start > 1.5");
                string[] fired = rig.Lua("table.concat(fired, ';')").Split(';');
                float At(string kind, int n) { return float.Parse(Array.FindAll(fired, f => f.StartsWith(kind))[n].Split(' ')[1]); }
                Assert.InRange(At("model", 0), 0.49f, 0.6f);
                Assert.InRange(At("comp", 0), 0.29f, 0.37f);
                Assert.InRange(At("comp", 1), 0.59f, 0.67f);
                Assert.InRange(At("lua", 0), 0.49f, 0.6f);
                Assert.InRange(At("lua", 1), 0.99f, 1.2f);

                AETaskList list = new AETaskList(400);
                list.AddTask(new AETaskList());
                list.AddTask(new AETaskList());
                float started = Time.time, done = -1f;
                list.OnCompleteEvent += t => done = Time.time;
                list.DoTask();
                Assert.True(rig.RunUntil(() => done >= 0f));
                Assert.InRange(done - started, 0.79f, 0.87f);
            }
        }

        // ComLuaCaller.WWWGet / WWWPost against the server stand-in call Lua back with (error, body): a file of the
        // server's data, the MD5 of a posted body (which a later GET returns), and the error of a missing file.
        [Fact]
        public void LuaHttpCallsBackWithErrorAndBody()
        {
            using (BootRig rig = RestRig.Boot())
            {
                rig.Lua("got = {}; function keep(name) return function(e, b) got[name] = e .. '|' .. b end end; base = CS.GameLuaCaller.GetServerInfoUrl():gsub('serverlist.json', '')");
                rig.Lua("CS.ComLuaCaller.WWWGet(CS.GameLuaCaller.GetServerInfoUrl(), keep('list'))");
                rig.Lua("CS.ComLuaCaller.WWWPost(base .. 'report', 'hello', 'Content-Type,text/plain', keep('post'))");
                rig.UntilLua("got.list and got.post");
                Assert.Equal("|" + File.ReadAllText(Path.Combine(rig.Data, "Server", "serverlist.json")), rig.Lua("got.list"));
                Assert.Equal("|" + Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes("hello"))), rig.Lua("got.post"));
                rig.Lua("CS.ComLuaCaller.WWWGet(base .. 'report', keep('report')); CS.ComLuaCaller.WWWGet(base .. 'none', keep('none'))");
                rig.UntilLua("got.report and got.none");
                Assert.Equal("|hello", rig.Lua("got.report"));
                Assert.Equal("HTTP/1.1 404 Not Found|", rig.Lua("got.none"));
            }
        }

        // GameComModule, after EnterGameRt: Lua hears TimeChangeNewDay and DayTime "0" once the server's day changes, and
        // DayTime with the hour as the server's clock reaches each hour; a relogin takes a new starting point.
        [Fact]
        public void TheDayClockTellsLuaOfTheNewDayAndEachHour()
        {
            using (BootRig rig = RestRig.Boot())
            {
                long now = Singleton<TimeUtil>.Instance.GetLocalTime();
                double toMidnight = (DateTime.Today.AddDays(1) - DateTime.Now).TotalMilliseconds;
                rig.Reply(now + (long)toMidnight - 1000, 1);
                rig.UntilLua("DayEvents[1]");
                Assert.Equal("new day,day time 0", rig.Lua("table.concat(DayEvents, ',')"));

                rig.Lua("DayEvents = {}");
                rig.Reply(now + (long)toMidnight + 6 * 3600000 - 1000, 1);
                rig.UntilLua("DayEvents[1]");
                Assert.Equal("day time 6", rig.Lua("table.concat(DayEvents, ',')"));
            }
        }

        // The game running on past midnight: the new day is told once, not again at the clock's next checks.
        [Fact]
        public void TheNewDayIsToldOnlyOnce()
        {
            using (BootRig rig = RestRig.Boot())
            {
                long now = Singleton<TimeUtil>.Instance.GetLocalTime();
                double toMidnight = (DateTime.Today.AddDays(1) - DateTime.Now).TotalMilliseconds;
                rig.Reply(now + (long)toMidnight - 1000, 1);
                rig.UntilLua("DayEvents[1]");

                rig.Lua("DayEvents = {}");
                float start = Time.time;
                Assert.True(rig.RunUntil(() => Time.time - start > 6));
                Assert.Equal("", rig.Lua("table.concat(DayEvents, ',')"));
            }
        }

        // DeviceOperatMgr: the game going to the background in game closes the connection (and does not reconnect); on its
        // return the network manager connects and logs in again, staying in its stage. Out of the game it does nothing.
        [Fact]
        public void TheBackgroundClosesTheConnectionAndTheReturnReconnects()
        {
            using (BootRig rig = new BootRig())
            {
                // Before the game is entered the switch does nothing: no connection is opened on the return.
                Assert.True(rig.RunUntil(BootRig.EnterShown, "BtnOK"));
                GameMain.Instance.ServerPort = rig.Tcp.Port.ToString();
                PlayerLoop.SetPaused(true);
                PlayerLoop.SetPaused(false);
                float back = Time.unscaledTime;
                rig.RunUntil(() => Time.unscaledTime - back > 2);
                Assert.Empty(rig.Tcp.Sessions);

                Assert.True(rig.EnterGame(() => NetworkManager.LoginState == 3));
                PlayerLoop.SetPaused(true);
                Assert.True(rig.RunUntil(() => rig.Tcp.Sessions.Count == 0));
                float paused = Time.unscaledTime;
                rig.RunUntil(() => Time.unscaledTime - paused > 2);
                Assert.Equal(0, NetworkManager.LoginState);
                lock (rig.Tcp) Assert.Single(rig.Tcp.Received);

                PlayerLoop.SetPaused(false);
                Assert.True(rig.RunUntil(() => NetworkManager.LoginState == 3));
                lock (rig.Tcp) Assert.Equal(2, rig.Tcp.Received.Count);
                Assert.Equal(GameStageType.City, Singleton<GameStageMachine>.Instance.GetCurStageType);
            }
        }
    }
}
