/*
 * Turns server battle replies, Lua-built fights and sample data into BattleVo records. A replay
 * starts by storing the record as the playing one and switching the game stage to Battle, where
 * the battle scene reads it through GetPlayingVO. OnInit must run before any message arrives,
 * because it creates the caches and registers the handlers for messages 450, 105, 1471, 104 and
 * 720. Mails from 450 supply hunt rewards to a later 104 reply, 104 records are cached per report
 * id, and 1471 keeps the fight last played per floor. Playback speeds live in PlayerPrefs.
 */
using System.Collections.Generic;
using UnityEngine;
using Client2server;

namespace game.main
{
    /// <summary>
    /// 战报
    /// </summary>
    public class BattleReportModule : BaseModule
    {
        /// <summary>
        /// Decides which play method OnGetDetailFightInfoRt calls: Hero goes to PlayHFReport and
        /// Slg to PlaySlgReport. The other entry points set it to match what they build.
        /// </summary>
        public enum BattleType
        {
	        Hero=1,
	        Slg=2
        }
        /// <summary>
        /// Values line up with BattleVo.ViewSide, where 1 is the attacker view and 2 the defender
        /// view.
        /// </summary>
        public enum ReportView
        {
	        Atk=1,//攻击视角
	        Def=2//防御视角
        }

        public enum SlgReportResult
        {
	        Win=1,
	        Lose=2
        }


        /// <summary>
        /// key:邮件id
        /// </summary>
        private Dictionary<long,Client2server.MailInfo> dicMailInfo_450;
        /// <summary>
        /// 详细战报
        /// key:reportId
        /// </summary>
        private Dictionary<long, BattleVo> dicReport_104;
        /// <summary>
        /// Hero fight reports from message 105, keyed by the reportKey counter rather than by any
        /// id from the server, so two replies for the same fight become two entries.
        /// </summary>
        private Dictionary<long, BattleVo> dicHFReport_105;

        /// <summary>
        /// 新手引导1 战报
        /// </summary>
        private Dictionary<long, BattleVo> dicHFReport_1471;

        /// <summary>
        /// 当前正在回放的战报数据
        /// </summary>
        private BattleVo m_pPlayingVo;

        /// <summary>
        /// Reset to 0 by OnInit and bumped before each 105 reply is stored, so the first stored key
        /// is 1.
        /// </summary>
        private int reportKey;

        /// <summary>
        /// Scene for the next 105 reply, set by SendMsg105. The reply handler reads it without
        /// clearing it, so a later reply with no new SendMsg105 call reuses the same scene. Before
        /// any call it is 0.
        /// </summary>
        private int m_iCacheSceneId = 0;
        /// <summary>
        /// Creates every cache before registering the handlers, because each handler writes into
        /// them. A second call starts over with empty caches and reportKey 0, dropping cached
        /// reports and mails.
        /// </summary>
        public override void OnInit()
        {
	        reportKey = 0;
            dicHFReport_105 = new Dictionary<long, BattleVo>();
            dicHFReport_1471 = new Dictionary<long, BattleVo>();
	        dicReport_104=new Dictionary<long,BattleVo>();
	        dicMailInfo_450=new Dictionary<long,Client2server.MailInfo>();
	        Singleton<ServerMsgMgr>.Instance.RegisterHandle<AllMailsRt>(450, this, OnAllMailsRt, MsgMethod.HandlePriority.Normal);
	        Singleton<ServerMsgMgr>.Instance.RegisterHandle<GetHeroFightReportRt>(105, this, OnGetHeroFightReportRt, MsgMethod.HandlePriority.Normal);
            Singleton<ServerMsgMgr>.Instance.RegisterHandle<InstanceFightRt>(1471, this, OnInstanceFightRt, MsgMethod.HandlePriority.Normal);
	        Singleton<ServerMsgMgr>.Instance.RegisterHandle<GetDetailFightInfoRt>(104, this, OnGetDetailFightInfoRt, MsgMethod.HandlePriority.Normal);
            Singleton<ServerMsgMgr>.Instance.RegisterHandle<JjcFightRt>(720, this, OnJjcFightRt, MsgMethod.HandlePriority.Normal);
        }
        
        /// <summary>
        /// Client-side hero fight with no server report: HeroReport is null, isClient is set and
        /// the Lua table is kept whole in luaInitData. battleType and ranSeed are read from the
        /// table, and battleType also picks the speed through GetPlaySpeedByType. The scene is
        /// fixed at 2001, the result screen starts at result 1 with no stars, props or rewards, and
        /// heroes come from the table's atkHeros list.
        /// </summary>
        public void ClientFight(XLua.LuaTable luaData)
        {
            BattleVo vo = new BattleVo();
            vo.SceneVo= ConfigManager.Instance.DicScene[2001];
            vo.BType = BattleType.Hero;
            vo.HeroReport = null;
            vo.SlgReport = "";

            vo.battleType = luaData.Get<int>("battleType");
            vo.ranSeed=luaData.Get<int>("ranSeed");
            vo.playSpeed = GetPlaySpeedByType(vo.battleType);
            vo.ResultUIData = new ResultData()
            {
                result = 1,
                star = new List<int>(),
                maxStar = 3,
                props = "",
                floodId = 0,
                battleType =vo.battleType
            };
            vo.ResultUIData.lord = new LordReward()
            {
                addExp = 0,
                lv = 0,
                protoId = 0
            };
            vo.ResultUIData.heros = BattleVo.ConvertHFheroInfo(luaData.Get<XLua.LuaTable>("atkHeros"));
            vo.luaInitData = luaData;
            vo.isClient = true;
            PlayHFReport(vo);
        }

        /// <summary>
        /// Only caches the table's sceneId for OnGetHeroFightReportRt, which builds its record in
        /// that scene, so this must run before the 105 reply arrives.
        /// </summary>
        public void SendMsg105(XLua.LuaTable customData)
        {
            int sceneId=customData.Get<int>("sceneId");
            m_iCacheSceneId = sceneId;
        }
        
        /// <summary>
        /// Keeps only mails of type 5 or 6, inserting new ids and overwriting known ones, so a
        /// repeated 450 reply refreshes entries without duplicates. A reply whose Rt is not 1
        /// changes nothing. Nothing is removed here, so mails from earlier replies stay available
        /// for the reward lookup in OnGetDetailFightInfoRt.
        /// </summary>
        public void OnAllMailsRt(AllMailsRt msg)
        {
	        if(msg.Rt!=1){
		        return;
	        }
	        for(var i=0;i<msg.MailInfo.Count;i++){
		        Client2server.MailInfo mail=msg.MailInfo[i];
		        if(mail.Type!=5 && mail.Type!=6){
			        continue;
		        }
		        if(!dicMailInfo_450.ContainsKey(mail.MailId)){
			        dicMailInfo_450.Add(mail.MailId,mail);	
		        }else{
			        dicMailInfo_450[mail.MailId] = mail;
		        }
	        }
        }
        
        /// <summary>
        /// Builds a BattleVo only the first time a report id is seen and replays the cached one
        /// afterwards. An empty or null SoliderFightReport marks a hero fight in scene 2001. Any
        /// other value marks an Slg fight in scene 1002, whose JSON also sets the view side.
        /// </summary>
        public void OnGetDetailFightInfoRt(GetDetailFightInfoRt msg)
        {
	        if(msg.Rt!=1){
		        return;
	        }
	        if(!dicReport_104.ContainsKey(msg.ReportId))
	        {
		        var vo = new BattleVo();
		        bool isHero = string.IsNullOrEmpty(msg.SoliderFightReport);
		        vo.SceneVo = isHero?
		            ConfigManager.Instance.DicScene[2001]:
                    ConfigManager.Instance.DicScene[1002];
		        vo.BType = isHero?BattleType.Hero:BattleType.Slg;
		        vo.HeroReport = msg.HeroFightReport;
		        vo.SlgReport = msg.SoliderFightReport;
                vo.battleType = 1;
                vo.playSpeed = 1;
                if (!isHero)
		        {
		            SlgFightReport report = JsonUtility.FromJson<SlgFightReport>(vo.SlgReport);
		            // When parsing gives null, ViewSide keeps its default of 1, the attacker view.
		            if (report != null)
		            {
                        // The defender view, 2, is chosen only when the local player is the
                        // defender in the report.
                        vo.ViewSide = report.defFightPlayerInfo.playerId == CacheMgr.Instance.Role.PlayerId ? 2 : 1;
		            }
                }

	            // Report types 2, 10 and 11 get battle type 3 with the monster speed key, and type
	            // 16 gets battle type 4 with the arena key. Any other type keeps battle type 1 and
	            // speed 1 and leaves ResultUIData unset.
	            if (msg.ReportType == 2||msg.ReportType==10||msg.ReportType==11)
	            {
                    vo.playSpeed = GetPlaySpeed(GameDefine.BattleSpeedMonsterKey);
                    vo.battleType = 3;
                    vo.ResultUIData = new ResultData()
                    {
                        result = 3,
                        star = null,
                        maxStar = 3,
                        props = "",
                        floodId = 0,
                        battleType=3
                    };
                    vo.ResultUIData.lord = new LordReward()
	                {
	                    addExp = 0,
	                    lv = 0,
                        protoId = 0,
                        afterExp=0
                    };
	                // Rewards come from a mail saved by an earlier 450 reply, looked up with the
	                // report id as mail id. With no such mail, the result screen keeps zeroed lord
	                // data, empty props and monsterId 0, and no hero list is set.
	                if (dicMailInfo_450.ContainsKey(msg.ReportId))
	                {
	                    Client2server.BattleReportInfo b = dicMailInfo_450[msg.ReportId].Report;
	                    Client2server.HunterFightReport c = null;
                        // The mail's own report type picks the hunt report field. A type other
                        // than 2, 10 or 11 leaves c null, which skips the reward fill.
                        if (b.ReportType==2)
                        {
                            c = b.HunterFightReport;
                        }
                        else if (b.ReportType==10)
                        {
                            c = b.AllianceHunterFightReport;
                        }
                        else if (b.ReportType==11)
                        {
                            c = b.WorldHunterFightReport;
                        }
                        if (c!=null)
                        {
                            vo.monsterId = c.HunterFightInfo.MonsterId;
                            vo.ResultUIData.lord.addExp = c.KingExp;
                            vo.ResultUIData.lord.lv = c.KingLvAfterFight;
                            vo.ResultUIData.lord.afterExp = c.KingExpAfterFight;
	                        vo.ResultUIData.heros = BattleVo.ConvertHFheroInfo(c.Heros);
	                        // Joins the non-empty reward strings with '|': ResVo "a" and
	                        // FinishResVo "b" give "a|b", only one of them gives that one alone,
	                        // and neither leaves props as "".
	                        List<string> itemCount = new List<string>();
	                        if (!string.IsNullOrEmpty(c.ResVo))
	                        {
	                            itemCount.Add(c.ResVo);
	                        }
	                        if (!string.IsNullOrEmpty(c.FinishResVo))
	                        {
	                            itemCount.Add(c.FinishResVo);
	                        }
	                        for (int i = 0; i < itemCount.Count; i++)
	                        {
	                            if (vo.ResultUIData.props.Equals(""))
	                            {
	                                vo.ResultUIData.props = itemCount[i];
	                            }
	                            else
	                            {
	                                vo.ResultUIData.props += "|" + itemCount[i];
                                }
	                        }
	                    }
	                }
	            }
	            else if(msg.ReportType==16)
	            {
	                vo.battleType = 4;
	                vo.playSpeed = GetPlaySpeed(GameDefine.BattleSpeedArenaKey);
	                vo.ResultUIData = new ResultData()
	                {
                        result = 3,
                        star = null,
                        maxStar = 3,
                        props = "",
                        floodId = 0,
                        battleType=4
                    };
	                vo.ResultUIData.lord = new LordReward()
	                {
	                    addExp=0,
	                    lv=0,
	                    protoId=0
	                };
	                vo.ResultUIData.heros = null;
	            }
		        dicReport_104.Add(msg.ReportId,vo);
	        }
	        // Runs for new and repeated ids alike, so asking for the same report again replays the
	        // first record, with the speed and rewards it was built with.
	        BattleVo battleVo = dicReport_104[msg.ReportId];
	        if (battleVo.BType == BattleType.Hero)
	        {
	            PlayHFReport(battleVo);
	        }
	        else if (battleVo.BType == BattleType.Slg)
	        {
	            PlaySlgReport(battleVo);
	        }
        }
        
        /// <summary>
        /// Builds a hero fight in the scene cached by SendMsg105, at battle type 1, speed 1 and
        /// result 2, taking the result heroes from the first report in the reply.
        /// </summary>
        public void OnGetHeroFightReportRt(GetHeroFightReportRt msg)
        {
	        if(msg.Rt!=1){
		        return;
	        }
            // The counter moves before the lookup and only grows until OnInit resets it along with
            // the cache, so the key is new for every successful reply and each one is stored and
            // played.
            reportKey++;
            if (!dicHFReport_105.ContainsKey(reportKey))
            {
                BattleVo vo=new BattleVo();
                vo.SceneVo = ConfigManager.Instance.DicScene[m_iCacheSceneId];
                vo.BType = BattleType.Hero;
                vo.HeroReport = new List<HeroFightReport>();
                vo.HeroReport = msg.Report;
                vo.SlgReport = "";
                vo.battleType = 1;
                vo.playSpeed = 1;
                vo.ResultUIData = new ResultData()
                {
                    result = 2,
                    star = new List<int>(),
                    maxStar = 3,
                    props = "",
                    floodId = 0,
                    battleType=1
                };
                vo.ResultUIData.lord = new LordReward()
                {
                    addExp=0,
                    lv=0,
                    protoId=0
                };
                vo.ResultUIData.heros = BattleVo.ConvertHFheroInfo(vo.HeroReport);
                dicHFReport_105.Add(reportKey,vo);
                PlayHFReport(vo);
            }
        }

        /// <summary>
        /// Plays caller JSON as an Slg fight in scene 1002 without caching or parsing it, so
        /// ViewSide stays at 1 and no result screen data is set.
        /// </summary>
        public void OnTestSlgFight(string json, bool isAtkWall, bool isGaiYa)
        {
            BattleVo vo = new BattleVo();
            int sceneId = isGaiYa ? 1002 : 1002;
            vo.SceneVo = ConfigManager.Instance.DicScene[sceneId];
            vo.BType = BattleType.Slg;
            vo.HeroReport = null;
            vo.SlgReport = json;
            PlaySlgReport(vo);
        }

        /// <summary>
        /// Arena reply: a FightResult of 3 is dropped the same way as an Rt other than 1. Otherwise
        /// the message's result, stars, ranks, exp and hero list go straight into the result screen
        /// at the arena speed. Nothing is cached, so each reply plays once.
        /// </summary>
        public void OnJjcFightRt(JjcFightRt msg)
        {
            if (msg.Rt != 1)
            {
                return;
            }
            if (msg.FightResult==3)
            {
                return;
            }
            BattleVo vo = new BattleVo();
            vo.SceneVo = ConfigManager.Instance.DicScene[2001];
            vo.BType = BattleType.Hero;
            vo.HeroReport = msg.Report;
            vo.SlgReport = "";
            vo.battleType = 1;
            vo.playSpeed =  GetPlaySpeed(GameDefine.BattleSpeedArenaKey);
            vo.ResultUIData = new ResultData()
            {
                result = msg.FightResult,
                star = msg.Star,
                maxStar = 3,
                props = "",
                floodId = 0,
                battleType = 1,
                nowRank = msg.NowRank,
                lastRank = msg.OldRank
            };
            vo.ResultUIData.lord = new LordReward()
            {
                addExp = msg.Exp,
                lv = 0,
                protoId = 0
            };
            vo.ResultUIData.heros = BattleVo.ConvertHFheroInfo(msg.HeroInfos);
            PlayHFReport(vo);
        }
        
        public void OnInstanceFightRt(InstanceFightRt msg)
        {
            // The floor's fight, as the client fought it, for Play1471Fight.
            if (msg.Rt == 1)
            {
                // Stores the reference held in m_pPlayingVo, so the cache shares that object with
                // current playback. A later reply for the same floor overwrites the entry, leaving
                // only the latest fight to replay.
                dicHFReport_1471[msg.FloorId] = m_pPlayingVo;
            }
        }
        
		/// <summary>
		/// 新手引导
		///以下代码为新手引导
		/// </summary>
		public void PlayGuideHeroFight(GetHeroFightReportRt msg)
		{
                // Built like a 105 reply but fixed to scene 2001 with battle type 4 and not
                // cached. The message is passed in by the caller rather than arriving through a
                // registered handler.
                BattleVo vo = new BattleVo();
                vo.SceneVo = ConfigManager.Instance.DicScene[2001];
                vo.BType = BattleType.Hero;
                vo.HeroReport = msg.Report;
                vo.SlgReport = "";
                vo.battleType = 4;
                vo.playSpeed = 1;
                vo.ResultUIData = new ResultData()
                {
                    result = 2,
                    star = new List<int>(),
                    maxStar = 3,
                    props = "",
                    floodId = 0,
                    battleType = 4
                };
                vo.ResultUIData.lord = new LordReward()
                {
                    addExp = 0,
                    lv = 0,
                    protoId = 0
                };
                vo.ResultUIData.heros = BattleVo.ConvertHFheroInfo(vo.HeroReport);
                PlayHFReport(vo);
		}
        
        /// <summary>
        /// Plays only floors already in dicHFReport_1471, which OnInstanceFightRt fills with the fight
        /// each answered floor was fought in; unknown floors are ignored.
        /// </summary>
        public void Play1471Fight(int floorId)
        {
            if (dicHFReport_1471.ContainsKey(floorId))
            {
                PlayHFReport(dicHFReport_1471[floorId]);
            }
        }

        /// <summary>
        /// Plays a sample Slg report assembled in code and serialized with JsonUtility, in the same
        /// JSON form that the detail reply carries in SoliderFightReport.
        /// </summary>
        public void PlaySlg(int reportId)
        {
            BattleVo vo=new BattleVo();
            vo.SceneVo = ConfigManager.Instance.DicScene[1002];
            vo.BType = BattleType.Slg;
            vo.HeroReport = null;
            vo.SlgReport = "";
            var sfr=new SlgFightReport();
            sfr.fightType=1;
            sfr.reportType=1;
            sfr.fightResult=1;
            sfr.atkFightPlayerInfo=new ReportFightPlayerInfo(){
	            playerId=111111111111,
	            playerName="Gaia",
	            allianceName="Fury",
	            relicId=0,
	            strongholdId=0
            };
            sfr.defFightPlayerInfo=new ReportFightPlayerInfo(){
	            playerId=222222222222,
	            playerName="Shadow",
	            allianceName="Chaos",
	            relicId=0,
	            strongholdId=0
            };
            sfr.soliderForceInfo= new List<ReportSoliderForce>();
            // Each proto id adds one unit on side 0, going from 300 to 250, and one on side 1,
            // going from 200 to 150, so 4 ids give 8 entries.
            var spIds=new List<int>{102,202,302,402};
            for(var i=0;i<spIds.Count;i++){
	            sfr.soliderForceInfo.Add(new ReportSoliderForce(){
		            leftOrRight=0,
		            protoId=spIds[i],
		            bingliBeforeFight=300,
		            bingliAfterFight=250
	            });
	            sfr.soliderForceInfo.Add(new ReportSoliderForce(){
		            leftOrRight=1,
		            protoId=spIds[i],
		            bingliBeforeFight=200,
		            bingliAfterFight=150
	            });
            }
            sfr.heroForceInfo=new List<ReportHeroForce>();
            var hpIds=new List<int>{4,3,2,5,1};
            var hpIds2=new List<int>{3,1,2,4,5};
            // Pairs entry i of both lists on opposite sides. Only i == 0 sets king, so each side
            // gets one king among its 5 heroes, 10 entries in all.
            for(var i=0;i<hpIds.Count;i++){
	            sfr.heroForceInfo.Add(new ReportHeroForce(){
		            leftOrRight=0,
		            protoId=hpIds[i],
		            heroPower=1,
		            king=i==0
	            });
	            sfr.heroForceInfo.Add(new ReportHeroForce(){
		            leftOrRight=1,
		            protoId=hpIds2[i],
		            heroPower=1,
		            king=i==0
	            });
            }
            vo.SlgReport = UnityEngine.JsonUtility.ToJson(sfr);
            PlaySlgReport(vo);
        }

        /// <summary>
        /// Same sample as PlaySlg but with other proto ids, identical hero lists on both sides, and
        /// side 1 units falling from 200 to 100.
        /// </summary>
        public void PlaySlgGaiYa()
        {
            BattleVo vo = new BattleVo();
            vo.SceneVo = ConfigManager.Instance.DicScene[1002];
            vo.BType = BattleType.Slg;
            vo.HeroReport = null;
            vo.SlgReport = "";
            var sfr = new SlgFightReport();
            sfr.fightType = 1;
            sfr.reportType = 1;
            sfr.fightResult = 1;
            sfr.atkFightPlayerInfo = new ReportFightPlayerInfo()
            {
                playerId = 111111111111,
                playerName = "Gaia",
                allianceName = "Fury",
                relicId = 0,
                strongholdId = 0
            };
            sfr.defFightPlayerInfo = new ReportFightPlayerInfo()
            {
                playerId = 222222222222,
                playerName = "Shadow",
                allianceName = "Chaos",
                relicId = 0,
                strongholdId = 0
            };
            sfr.soliderForceInfo = new List<ReportSoliderForce>();
            var spIds = new List<int> { 10000103, 10000203, 10000303, 10000403 };
            for (var i = 0; i < spIds.Count; i++)
            {
                sfr.soliderForceInfo.Add(new ReportSoliderForce()
                {
                    leftOrRight = 0,
                    protoId = spIds[i],
                    bingliBeforeFight = 300,
                    bingliAfterFight = 250
                });
                sfr.soliderForceInfo.Add(new ReportSoliderForce()
                {
                    leftOrRight = 1,
                    protoId = spIds[i],
                    bingliBeforeFight = 200,
                    bingliAfterFight = 100
                });
            }
            sfr.heroForceInfo = new List<ReportHeroForce>();
            var hpIds = new List<int> { 1003, 1012, 1013, 1017, 1019 };
            var hpIds2 = new List<int> { 1003, 1012, 1013, 1017, 1019 };
            for (var i = 0; i < hpIds.Count; i++)
            {
                sfr.heroForceInfo.Add(new ReportHeroForce()
                {
                    leftOrRight = 0,
                    protoId = hpIds[i],
                    heroPower = 1,
                    king = i == 0
                });
                sfr.heroForceInfo.Add(new ReportHeroForce()
                {
                    leftOrRight = 1,
                    protoId = hpIds2[i],
                    heroPower = 1,
                    king = i == 0
                });
            }
            vo.SlgReport = UnityEngine.JsonUtility.ToJson(sfr);
            PlaySlgReport(vo);
        }

        public void PlaySlgByString(string strJson)
        {
            BattleVo vo = new BattleVo();
            vo.SceneVo = ConfigManager.Instance.DicScene[1002];
            vo.BType = BattleType.Slg;
            vo.HeroReport = null;
            vo.SlgReport = strJson;
            PlaySlgReport(vo);
        }

        /// <summary>
        /// 战斗回放
        /// </summary>
        /// <param name="vo"></param>
        void PlayHFReport(BattleVo vo)
        {
            // Only stores the record and changes stage, replacing any record that was playing. The
            // battle scene picks the record up through GetPlayingVO, so it must be complete before
            // this call.
            m_pPlayingVo = vo;
            GameStageMachine.Instance.ChangeStage(GameStageType.Battle);
        }

        /// <summary>
        /// 攻城回放
        /// </summary>
        /// <param name="vo"></param>
        void PlaySlgReport(BattleVo vo)
        {
            // Same two steps as PlayHFReport; callers set BType to Slg before calling.
            m_pPlayingVo = vo;
            GameStageMachine.Instance.ChangeStage(GameStageType.Battle);
        }

        /// <summary>
        /// 得到当前战斗的VO,可能为空,战斗场景使用
        /// </summary>
        /// <returns></returns>
        public BattleVo GetPlayingVO()
        {
            return m_pPlayingVo;
        }

        /// <summary>
        /// Stores the speed per key in PlayerPrefs; GetPlaySpeed reads it back and returns 1 for a
        /// key never set.
        /// </summary>
        public void SetPlaySpeed(string key, float val)
        {
            PlayerPrefs.SetFloat(key, val);
        }

        public float GetPlaySpeed(string key)
        {
            float res = PlayerPrefs.GetFloat(key, 1);
            return res;
        }

        /// <summary>
        /// Types 1 and 4 share the arena key, 2 uses the push figure key, 3 the monster key and 5
        /// the test fight key. Any other type plays at 1 without reading PlayerPrefs.
        /// </summary>
        public float GetPlaySpeedByType(int battleType)
        {
            float speed;
            switch (battleType)
            {
                case 1:
                    speed = GetPlaySpeed(GameDefine.BattleSpeedArenaKey);
                    break;
                case 2:
                    speed = GetPlaySpeed(GameDefine.BattleSpeedPushFigureKey);
                    break;
                case 3:
                    speed = GetPlaySpeed(GameDefine.BattleSpeedMonsterKey);
                    break;
                case 4:
                    speed = GetPlaySpeed(GameDefine.BattleSpeedArenaKey);
                    break;
                case 5:
                    speed = GetPlaySpeed(GameDefine.BattleSpeedTestFightKey);
                    break;
                default:
                    speed = 1;
                    break;
            }
            return speed;
        }
    }
}
