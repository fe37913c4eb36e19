/*
 * Carries one battle replay: its kind, the raw hero or Slg report, scene, view side, speed and
 * result screen data. BattleReportModule fills it, and the battle scene reads it. The three
 * ConvertHFheroInfo overloads turn a server hero report, a hunt report's hero list or a Lua hero
 * table into the ResultHero list shown on the result screen.
 */
using System;
using System.Collections.Generic;
using Client2server;
using UnityEngine;
using UnityEngine.Networking;

namespace game.main
{
    [Serializable]
    public class BattleVo : ScriptableObject
    {
        public BattleReportModule.BattleType BType;
        public List<HeroFightReport> HeroReport;
        public string SlgReport;

        public int battleType;
        public SceneSt SceneVo;
        public int ViewSide = 1; //1:atk 2:def
        public XLua.LuaTable luaInitData;
        public int ranSeed;
        public ResultData ResultUIData;
        public float playSpeed = 1f;
        public int monsterId = 0;
        public bool isClient = false;

        /// <summary>
        /// Reads only the first report. Each entity's int properties go into a GameAttrList keyed
        /// by the property type as text. Entities whose attribute "24" is 0 become heroes, with
        /// proto id, star, level and awake taken from attributes "20", "35", "26" and "36". An
        /// empty report list gives an empty result.
        /// </summary>
        public static List<ResultHero> ConvertHFheroInfo(List<HeroFightReport> hf)
        {
            List<ResultHero> heroInfo = new List<ResultHero>();
            if (hf.Count > 0)
            {
                var report = hf[0];
                for (int i = 0; i < report.Entitys.Count; ++i)
                {
                    GameAttrList attrList = new GameAttrList();
                    FightEntity fe = report.Entitys[i];
                    for (int j = 0; j < fe.IntPropertys.Count; j++)
                    {
                        attrList.AddAttr(fe.IntPropertys[j].PropertyType.ToString(), 5, fe.IntPropertys[j].PropertyValue);
                    }
                    if (attrList["24"].Int64Val == 0)
                    {
                        ResultHero resultHero = new ResultHero();
                        resultHero.protoId = (int)attrList["20"].Int64Val;
                        resultHero.star = (int)attrList["35"].Int64Val;
                        resultHero.lv = (int)attrList["26"].Int64Val;
                        resultHero.awake = (int)attrList["36"].Int64Val;
                        heroInfo.Add(resultHero);
                    }
                }
            }
            return heroInfo;
        }

        /// <summary>
        /// Copies each hunt report hero field by field; only an ExpOverFlow of 1 counts as
        /// overflow.
        /// </summary>
        public static List<ResultHero> ConvertHFheroInfo(List<HeroInfoForReport> heros)
        {
            List<ResultHero> heroInfo = new List<ResultHero>();
            for (int i = 0; i < heros.Count; i++)
            {
                ResultHero resultHero = new ResultHero();
                resultHero.protoId = heros[i].ProtoId;
                resultHero.star = heros[i].StarLv;
                resultHero.awake=heros[i].Grade;
                resultHero.lv=heros[i].Lv;
                resultHero.nowExp = heros[i].CurExp;
                resultHero.addExp = heros[i].AddExp;
                resultHero.overFlow = heros[i].ExpOverFlow==1;
                heroInfo.Add(resultHero);
            }
            return heroInfo;
        }

        /// <summary>
        /// Lua arrays start at 1, so the loop runs from 1 to Length inclusive, and the star value
        /// comes from advLv.
        /// </summary>
        public static List<ResultHero> ConvertHFheroInfo(XLua.LuaTable atkHeros)
        {
            List<ResultHero> heroInfo = new List<ResultHero>();
            for (int i = 1; i < atkHeros.Length + 1; i++)
            {
                ResultHero resultHero = new ResultHero();
                XLua.LuaTable lt = atkHeros.Get<int, XLua.LuaTable>(i);
                resultHero.protoId = lt.Get<int>("heroProtoId");
                resultHero.lv = lt.Get<int>("lv");
                resultHero.star = lt.Get<int>("advLv");
                resultHero.awake = lt.Get<int>("awake");
                heroInfo.Add(resultHero);
            }
            return heroInfo;
        }
    }
}
