using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using game.main;
using UnityEngine;
using XLua;
using Xunit;

namespace Game.Tests.Battle
{
    // The battle scenes use the engine stand-in, the Lua state and the config manager, which are process-wide: they run
    // one at a time, on their own data.
    [CollectionDefinition("BattleScene", DisableParallelization = true)]
    public class BattleSceneCollection : ICollectionFixture<BattleSceneFixture>
    {
    }

    public sealed class BattleSceneFixture : IDisposable
    {
        public BattleSceneFixture() => BattleData.Start();

        public void Dispose()
        {
            BattleData.ForgetConfigs();
            PlayerLoop.Reset();
            ElsaNo.ResMgr.IS_AB_MODE = true;
            try { Directory.Delete(BattleData.Root, true); } catch (IOException) { }
        }
    }

    /// <summary>
    /// The game's data for the battle presentation tests, written once to a folder: config tables
    /// (DataTable/*.lua in the parser's form), basic values and the Lua UI entry points, which
    /// record what the battle sends them. The engine is reset before each scene.
    /// </summary>
    internal static class BattleData
    {
        public static readonly string Root = Path.Combine(Path.GetTempPath(), "game-battle-tests-" + Environment.ProcessId);

        // Basic values: two squads a type; casualty multiplier 1 up to 1000 men a side, 1.5 up to 5000, 2 above; 40 % of the deaths at the wall.
        const string GameStart = @"
basic = { SameTroopNum='2', numSoldier1='1000', numSoldier2='5000', deadSoldierTimes1='1', deadSoldierTimes2='1.5',
  deadSoldierTimes3='2', attackRatio1='0.4', mapLength='100', heroSpeedPara='1', BufFxId='0', DeBuffFxId='0', mapGridx='20', mapGridy='6', battleTime='90' }
function GetBasicConfig(key) return basic[key] end
function ResetEvents() events = {} end
function DispatchEvent(id, text) events[#events + 1] = text end
function OnShowUI(name) end
function PlayTransitionCallBack(kind, callback) callback() end
function OnRemoveUI(name) end
";

        static readonly Dictionary<string, string> Tables = new Dictionary<string, string>
        {
            // Soldiers: 11/12 infantry steps 1/2, 31 cavalry, 21 archers, 41 slings, 51 the wall's crossbow cart.
            ["solider"] = @"return {
fields={""id"",""soliderID"",""armyType"",""step"",""redActionRole"",""blueActionRole"",""soldierNum"",""soldierPos"",},
{11,11,1,1,1,2,3,{{0,0,0},{1,0,0},{0,0,1}},},
{12,12,1,2,1,2,3,{{0,0,0},{1,0,0},{0,0,1}},},
{31,31,3,1,1,2,3,{{0,0,0},{1,0,0},{0,0,1}},},
{21,21,2,1,1,2,3,{{0,0,0},{1,0,0},{0,0,1}},},
{41,41,4,1,1,2,3,{{0,0,0},{1,0,0},{0,0,1}},},
{51,51,5,1,1,2,3,{{0,0,0},{1,0,0},{0,0,1}},},
index={[11]=1,[12]=2,[31]=3,[21]=4,[41]=5,[51]=6,},
}",
            ["actionRole"] = @"return {
fields={""id"",""path"",""actionType"",""slgMoveSpeed"",""slgShootRange"",""slgMeleetRange"",""atkFlyEff"",""atkBombEff"",""atkEff"",""bulletOffSet"",""bulletAngle"",},
{1,Role/red,2,2,8,1,{},{},{},{},{},},
{2,Role/blue,2,2,8,1,{},{},{},{},{},},
index={[1]=1,[2]=2,},
}",
            ["unitBase"] = @"return {
fields={""id"",""actionRole"",""name"",""fastSpeed"",},
{1001,1,hero,0.01,},
index={[1001]=1,},
}",
            // Formation 1 (with a wall) and 2 (without): the first squad of a type in front, the second behind it; cavalry on a second row.
            ["formation"] = @"return {
fields={""id"",""infantryLeft"",""cavalryLeft"",""archerLeft"",""slingLeft"",""infantryRight"",""cavalryRight"",""archerRight"",""slingRight"",""trapNuCheRight"",""trapRockManRight"",""heroLeft"",""heroRight"",""heroInWallRight"",},
{1,{{-10,0,0},{-14,0,0}},{{-10,0,5},{-14,0,5}},{{-20,0,0},{-24,0,0}},{{-20,0,5},{-24,0,5}},{{10,0,0},{14,0,0}},{{10,0,5},{14,0,5}},{{20,0,0},{24,0,0}},{{20,0,5},{24,0,5}},{},{},{{-30,0,0}},{{30,0,0}},{{40,0,0}},},
{2,{{-10,0,0},{-14,0,0}},{{-10,0,5},{-14,0,5}},{{-20,0,0},{-24,0,0}},{{-20,0,5},{-24,0,5}},{{10,0,0},{14,0,0}},{{10,0,5},{14,0,5}},{{20,0,0},{24,0,0}},{{20,0,5},{24,0,5}},{},{},{{-30,0,0}},{{30,0,0}},{{40,0,0}},},
index={[1]=1,[2]=2,},
}",
            // Skill 1 (an ultimate), level row 101: the hit lands 800 ms after the cast.
            ["heroSkill"] = @"return {
fields={""skillId"",""name"",""type"",},
{1,ult,1,},
index={[1]=1,},
childFields={""level"",""id"",""HurtNeedTime"",""actionId"",},
child={
{1,101,800,0,},
},
childIndex={
{1,},
},
}",
            // Effect 7 hits at once, 200 ms after the hit time; effect 8 is a buff.
            ["heroSkillEff"] = @"return {
fields={""id"",""bulletSpeedClient"",""FromCreatToHitTime"",""isConduce"",},
{7,0,200,1,},
{8,0,0,2,},
index={[7]=1,[8]=2,},
}",
            // The hero battle scene: map origin at (0, 0, 0) for the only round.
            ["scene"] = @"return {
fields={""id"",""scene"",""heroSceneCameraPos"",""heroMapOrigin"",},
{2001,HeroBattle,{{0,0,0}},{0,0,0},},
index={[2001]=1,},
}",
            ["music"] = @"return {
fields={""id"",""address"",},
index={},
}",
            ["heroEff"] = @"return {
fields={""id"",""path"",},
index={},
}",
        };

        /// <summary>A fresh engine on this data, as each scene starts; the Lua side forgets what it was sent.</summary>
        public static void Prepare()
        {
            PlayerLoop.Reset();
            PlayerLoop.SetFolders(Root, Path.Combine(Root, "persistent"));
            Singleton<LuaMgr>.Instance.CallFunc("ResetEvents");
        }

        /// <summary>Writes the data, then starts the Lua side and a config manager that reads it, in place of those other tests left.</summary>
        internal static void Start()
        {
            string lua = Path.Combine(Root, "_LuaScripts");
            Directory.CreateDirectory(Path.Combine(lua, "DataTable"));
            File.WriteAllText(Path.Combine(lua, "GameStart.lua"), GameStart);
            foreach (var table in Tables)
            {
                File.WriteAllText(Path.Combine(lua, "DataTable", table.Key + ".lua"), table.Value.Replace("\r", ""));
            }
            ForgetConfigs();
            PlayerLoop.Reset();
            PlayerLoop.SetFolders(Root, Path.Combine(Root, "persistent"));
            ElsaNo.ResMgr.IS_AB_MODE = false;
            Singleton<LuaMgr>.Instance.Init();
        }

        /// <summary>The config manager caches its tables and basic values process-wide: a new one reads them again.</summary>
        internal static void ForgetConfigs() =>
            typeof(Singleton<ConfigManager>).GetField("instance_", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);

        /// <summary>The texts the battle sent to the Lua UI (DispatchEvent), in order.</summary>
        public static List<string> Events => Singleton<LuaMgr>.Instance.GetFuncByName<LuaTable>("events").Cast<List<string>>();
    }
}
