/*
 * Drives a battle made of rounds, one per defending team, in one of two modes chosen by
 * vo.isClient. In client mode it builds the attackers once from the Lua init data and creates a
 * RoundControl for each round with a fresh defending team. UpdateLogic steps that round's logic in
 * fixed ticks, and NextRound closes the round and opens the next one. After the last round,
 * SendResult uploads every round's report. In server mode nothing is simulated: results, entities
 * and records are read from vo.HeroReport by round index. Most members read vo, so Init must run
 * first.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using BattleCore;
using BattleCore.FightLogic;
using BattleCore.LogicMgr;
using BattleCore.Constg;
using BattleCore.Proto;
using GameFramework;
using GameFramework.EventSystem;
using Client2server;
using XLua;
using game.main;

	/// <summary>
	/// 战斗服逻辑的控制
	/// 客户端和服务器端同步逻辑在此进行控制与交互
	/// </summary>
	public class ServerLogic:MonoBehaviourSingleton<ServerLogic>  {

		//战斗初始数据
		private BattleVo vo;
		//攻方数据
		private FightData atkHeros;
		//守方的数据
		private LuaTable heros;
		//战斗实体管理器
		private EntityManager entityMgr;
		//客户端战斗的控制器
		private List<RoundControl> clientRoundCtrl;
		//当前运行的 战斗逻辑控制类
		private RoundControl runningCtrl;
		//上次执行的时间
		private float lastPassTime=0f;
		//帧时间(tick)
		private float frameTime=0.1f;

		//战斗当前回合数
		private int round=1;
		//战斗最大回合数
		private int maxRound=0;
		//客户端战斗胜负结构
		private int clientResult=1;
		//战斗随机数种子
		private int randomKey=0;
		//当前回合的逻辑已分出胜负
		private bool roundFinished = false;

		#region 属性
		//当前进行了多少回合
		public int Round{
			get{return round;}
		}

		//战斗的最大回合数
		public int MaxRound{
			get{return maxRound;}
		}

		//战斗是否结束
		public bool IsOver {
			// With maxRound 3, the NextRound after the third round raises round to 4 and this
			// turns true; before Init, maxRound is 0, so round 1 already counts as over.
			get { return round>maxRound;}
		}

		//当前回合是否打赢了
		public int RoundFightResult{
			get{
				if (vo.isClient) {
					return clientResult;
				} else {
					// The index is clamped so this still answers after the last NextRound: with
					// maxRound 3 and round 4, Clamp(3, 0, 2) gives 2, the last round's report.
					return vo.HeroReport[Mathf.Clamp (round - 1, 0, maxRound - 1)].FightResult;
				}
			}
		}

		//返回战斗的帧记录
		public List<Client2server.FightRecord> Record{
			get { 
				if (vo.isClient) {
					// On the client this is the running round's action list, and null until
					// InitRoundInfo has created a control.
					if (runningCtrl != null) {
						return runningCtrl.Record;
					}
					return null;
				} else {
					return vo.HeroReport [round - 1].Records;
				}
			}
		}
		#endregion

		/// <summary>
		/// 获取某个回合的 英雄兵团实体信息
		/// </summary>
		/// <returns>The round entitys.</returns>
		/// <param name="round">Round.</param>
		public List<FightEntity> GetRoundEntitys(int round){
			if (vo.isClient) {
				// On the client the round argument is ignored: the list is rebuilt from the
				// running round's current entities, converting each through CreatePbEntity.
				List<FightEntity> fightEntList = new List<FightEntity> ();
				for (int i = 0; i < this.runningCtrl.EntityMgr.EntityList.Count; i++) {
					fightEntList.Add (ServerLogic.CreatePbEntity (this.runningCtrl.EntityMgr.EntityList [i]));
				}
				return fightEntList;
			} else {
				// Server rounds are 1-based; 0, a negative round or one past the report count logs
				// a message and yields null.
				if (round > vo.HeroReport.Count || round < 1) {
					Debug.Log ("回合数有问题");
					return null;
				} else {
					return vo.HeroReport [round - 1].Entitys;
				}
			}
		}

		/// <summary>
		/// 获取全部上场对象
		/// </summary>
		/// <returns>The all appear unit base identifier.</returns>
		public List<int> GetAllAppearUnitBaseId(){
			List<int> unitList = new List<int> ();
			// Ids are appended in the order met and duplicates are kept: attackers first, then
			// each defending team from defTeam1 up to the defNum count, skipping absent teams.
			if (vo.isClient) {
				LuaTable atkHeros = heros.Get<LuaTable> ("atkHeros");
				if (atkHeros != null) {
					for (int i = 1; i < atkHeros.Length + 1; i++) {
						LuaTable hero = atkHeros.Get<int, LuaTable> (i);
						int heroProtoId = hero.Get<int> ("heroProtoId");
						unitList.Add (heroProtoId);
					}
				}
				// Lua tables are 1-based, so both this loop and the attacker loop run from 1 to
				// the length inclusive. The teams stand in defHeros, as InitRoundInfo reads them.
				LuaTable defHeros = heros.Get<LuaTable> ("defHeros");
				for (int round = 1; round < heros.Get<int> ("defNum") + 1; round++) {
					LuaTable defTeam = defHeros.Get<string, LuaTable> ("defTeam" + round);
					if (defTeam != null) {
						for (int i = 1; i < defTeam.Length + 1; i++) {
							LuaTable heroHave = defTeam.Get<int, LuaTable> (i);
							int heroProtoId = heroHave.Get<int> ("heroProtoId");
							unitList.Add (heroProtoId);
						}
					}
				}
			} else {
				for (int round = 0; round < vo.HeroReport.Count; round++) {
					// Each entity is added with its own id (20) when it has property 22.
					for (int i = 0; i < vo.HeroReport [round].Entitys.Count; i++) {
						bool handIsFind = false;
						int handBaseId = 0;
						for (int k = 0; k < vo.HeroReport [round].Entitys [i].IntPropertys.Count; k++) {
							IntProperty f2 = vo.HeroReport [round].Entitys [i].IntPropertys [k];
							if (f2.PropertyType == int.Parse ("22")) {
								handIsFind = true;
							}
							if (f2.PropertyType == int.Parse ("20")) {
								handBaseId = (int)f2.PropertyValue;
							}
						}
						if (handIsFind) {
							unitList.Add (handBaseId);
						}
					}
				}
			}
			return unitList;
		}

		/// <summary>
		/// 初始化
		/// </summary>
		/// <param name="vo">Vo.</param>
		public void Init(BattleVo vo){
			this.vo = vo;
			round = 1;
			// A new battle builds its own attackers (Rest keeps them); the instance outlives the battle.
			atkHeros = null;
			lastPassTime = 0f;
			// The tick length is UpdateTime scaled by 0.001: an UpdateTime of 100 gives 0.1, the
			// step UpdateLogic advances by.
			frameTime = 0.001f * BattleGlobal.UpdateTime;
			if (vo.isClient) {
				this.InitClientControl ();
			} else {
				this.InitServerControl ();
			}
			//点击释放大招消息
			GameEventMgr.Instance.AddEvent<int>(GameEventType.CLICK_BIG_SKILL,TryDoBigSkill);
		}

		/// <summary>
		/// 重置战斗
		/// </summary>
		public void Rest(){
			// Restarts from round 1 with the same vo; on the client InitClientControl drops the
			// earlier round controls and starts round 1 again.
			this.round = 1;
			this.lastPassTime = 0f;
			if (vo.isClient) {
				InitClientControl ();
			} else {
				this.InitServerControl ();
			}
		}

		/// <summary>
		/// Raises the destroy event.
		/// </summary>
		public void OnDestroy(){
			//点击释放大招消息
			GameEventMgr.Instance.RemoveEvent<int>(GameEventType.CLICK_BIG_SKILL,TryDoBigSkill);
		}

		#region 初始化客户端战斗控制
		private void InitClientControl(){
			// Called from Init and Rest; clientResult returns to 1 until NextRound stores the last
			// round's result.
			clientResult = 1;
			heros =vo.luaInitData;
			randomKey = vo.ranSeed;

			// The proto cache and LogicPrepare are set up before InitRoundInfo below creates the
			// first RoundControl.
			ProtoInst.Cache = ServerConfig.Instance;
			LogicPrepare.Prepare();

			clientRoundCtrl=new List<RoundControl>();
			// One round per defending team: defNum both bounds the rounds and numbers the last
			// defTeam key.
			maxRound=heros.Get<int> ("defNum");
			this.InitRoundInfo (round);
		}
		#endregion

		#region 初始化服务器端战斗控制
		//初始化服务器端的战斗控制
		private void InitServerControl(){
			// Server mode only counts rounds from the stored reports and keeps the seed; no
			// RoundControl is created here.
			maxRound = vo.HeroReport.Count;
			randomKey=vo.ranSeed;
		}
		#endregion

		//某个回合战斗开始的时候初始化数据
		public void InitRoundInfo(int round){
			// Attackers are built once per battle, and the same FightData object is handed to
			// every round's RoundControl.
			if (atkHeros == null) {
				int morale = 0;//己方的初始士气
				int floorId = 0;
				// Starting morale is non-zero only for battleType 2, taken from the instance
				// config of the floorId in the Lua data; a missing config leaves it at 0.
				if (vo.battleType == 2) {
					floorId = vo.luaInitData.Get<int> ("floorId");
					InstanceChildSt instanceData = ConfigManager.Instance.GetInstanceById (floorId);
					if (instanceData != null) {
						morale = instanceData.basicMorale;
					}
				}
				Debug.LogFormat ("进攻方初始化气为:{0} 关卡ID:{1}", morale, floorId);
				atkHeros = CreateFightData (heros.Get<LuaTable> ("atkHeros"), morale);
			}
			LuaTable defHero = heros.Get<LuaTable> ("defHeros");
			// Teams are looked up by name, defTeam1, defTeam2 and so on, matching the round
			// number.
			LuaTable defTeam = defHero.Get<string,LuaTable>("defTeam"+round);
			if (defTeam != null) {//当前回合有防守方
				FightData def=CreateFightData (defTeam);
				// Every round gets the same randomKey and routes its records to RecRecord.
				RoundControl ctrl = new RoundControl (round, randomKey, atkHeros,def, this.RecRecord);
				// The new round's logic runs on its own clock, from 0, as HeroLogic.Play restarts its time.
				roundFinished = false;
				lastPassTime = 0f;

				// RoundStar runs after InitLogic and BeforeFight, so its snapshot of EntityList
				// holds whatever those calls placed there.
				ctrl.Logic.InitLogic (false);
				ctrl.Logic.BeforeFight ();
				ctrl.RoundStar ();
				clientRoundCtrl.Add (ctrl);
				runningCtrl = ctrl;
			} else {
				// With no team for this round no control is created, and runningCtrl keeps
				// pointing at the previous one.
				Debug.LogFormat ("没有防守方了结束");
			}
		}

		/// <summary>
		/// 一个回合结束，进行下一个回合
		/// </summary>
		/// <param name="result"></param>
		public void NextRound(int result){
			// round advances first, so the checks below compare against the number of the round
			// about to start.
			round++;
			if (vo.isClient) {
				// The finished round's control is closed with its result before InitRoundInfo
				// replaces runningCtrl.
				runningCtrl.RoundEnd (result);
				if (round <= maxRound) {
					this.InitRoundInfo (round);
				} else {
					// Only the last round's result becomes the client battle result: with maxRound
					// 3, it is the result passed when round goes from 3 to 4.
					clientResult = result;
				}
			}
			// This runs in both modes, but SendResult acts only for client battles.
			if (round > maxRound) {
				//发送战斗结束消息;
				this.SendResult ();
			}
		}

		/// <summary>
		/// 尝试触发大招（玩家自己点击触发）
		/// </summary>
		/// <param name="objId"></param>
		public void TryDoBigSkill(int objId){
			Debug.LogFormat ("开始放大招:{0}!!!", objId);
			// Clicks that arrive before the first round or without a logic manager are dropped.
			if (runningCtrl != null && runningCtrl.Logic != null) {
				runningCtrl.Logic.LaunchUniqueSkill (objId);
			}
		}

		/// <summary>
		/// 帧更新战斗逻辑
		/// </summary>
		/// <param name="passTime">已经穿过去的时间.</param>
		public void UpdateLogic(float passTime){
			// Once the round's logic has given its result it stands still until the next round.
			if (runningCtrl == null || runningCtrl.Logic == null || roundFinished) {
				return;
			}
			// passTime is measured against lastPassTime, which restarts at 0 each round, so
			// callers pass time accumulated since the round began, not a frame delta.
			float times = passTime - lastPassTime;//真实走的时间
			// Only whole ticks run and the remainder carries over: with frameTime 0.1,
			// lastPassTime 0 and passTime 0.35, ticks is 3 and lastPassTime becomes 0.3, leaving
			// 0.05 for the next call.
			int ticks=(int)(times / frameTime);//应该走多少次
			lastPassTime += ticks * frameTime;//重新设置上次的走的时间
			if (runningCtrl.Logic!=null) {//存在逻辑管理器的时候
				// Ticking stops at the first Update that returns anything but FIGHT_RESULT_ING,
				// even mid-batch; roundFinished then blocks later calls until InitRoundInfo clears
				// it.
				for (int i = 0; i < ticks && !roundFinished; i++) {
					roundFinished = runningCtrl.Logic.Update () != FightResultEnum.FIGHT_RESULT_ING;
				}
			}
		}
			
		//记录指令
		private void RecRecord(Client2server.FightRecord record){
		}

		#region 静态方法
		//根据不同数据类型创建
		public static FightData CreateFightData(LuaTable herosTab,int morale=0){
			// A null table gives null rather than an empty FightData.
			if (herosTab == null) {
				return null;
			}
			FightData fightData = new FightData ();
			fightData.HeroList.Clear ();
			// Lua arrays are 1-based, so i runs from 1 to Length inclusive.
			for (int i = 1; i < herosTab.Length + 1; i++) {
				LuaTable hero = herosTab.Get<int, LuaTable> (i);
				int protoId = hero.Get<int> ("heroProtoId");
				int lv = hero.Get<int> ("lv");
				int star = hero.Get<int> ("advLv");
				int awake = hero.Get<int> ("awake");
				List<int> skillList= new List<int> {
					hero.Get<int>("skill1"),
					hero.Get<int>("skill2"),
					hero.Get<int>("skill3"),
					hero.Get<int>("skill4")
				};
				Dictionary<int,int> trophiesMap=new Dictionary<int, int>();
				LuaTable heroEquipVos = hero.Get<LuaTable> ("heroEquipVos");
				if (heroEquipVos != null) {
					for (int j = 1; j < heroEquipVos.Length + 1; j++) {
						LuaTable equip = heroEquipVos.Get<int, LuaTable> (j);
						int id = equip.Get<int> ("heroTrophiesId");
						int advLv = equip.Get<int> ("advLv");
						// If a trophy id appears twice, the first entry's advLv is kept and later
						// ones are skipped.
						if (!trophiesMap.ContainsKey(id)) {
							trophiesMap.Add (id, advLv);
						}
					}
				}
				// The same morale goes to every hero in the team; defending teams get the default
				// 0.
				HeroData data = new HeroData (protoId, lv, star, awake, morale, skillList, trophiesMap, null, 0, 0, 0);
				fightData.HeroList.Add (data);
			}
			//按照按照原型Id升序 英雄等阶 英雄星级 进行排序
			fightData.HeroList.Sort (delegate(HeroData o1, HeroData o2) {
				int result=0;
				// Heroes sort ascending by ProtoId, then Lv, Star and Awake: ProtoIds 5 and 3 give
				// 5 - 3 = 2, so the hero with 3 comes first, while equal ProtoIds fall through to
				// Lv.
				result=o1.ProtoId-o2.ProtoId;
				if (result == 0) {
					result = o1.Lv - o2.Lv;
				}
				if (result == 0) {
					result = o1.Star - o2.Star;
				}
				if (result == 0) {
					result= o1.Awake-o2.Awake;
				}
				return result;
			});
			return fightData;
		}

		//根据原来的实体 生成可以上传的Pb实体
		public static FightEntity CreatePbEntity(Entity entity){
			// Copies the id and each int property in the map's enumeration order; nothing else
			// from the entity is carried over.
			FightEntity pbEntity = new FightEntity ();
			pbEntity.Id = entity.Id;
			pbEntity.IntPropertys = new List<IntProperty> ();
			foreach (KeyValuePair<int,int> pair in entity.IntPropertyMap) {
				int key = pair.Key;
				int value = pair.Value;
				IntProperty f = new IntProperty ();
				f.PropertyType = key;
				f.PropertyValue = value;
				pbEntity.IntPropertys.Add (f);
			}
			return pbEntity;
		}

		/// <summary>
		/// All three request lists are created even when the source maps are null, so the result
		/// carries empty lists rather than null.
		/// </summary>
		public static Client2server.FightRecord CreateFightRecord(BattleCore.FightLogic.FightRecord record){
			Client2server.FightRecord pbRecord = new Client2server.FightRecord ();
			pbRecord.Frame = record.Frame;
			pbRecord.SenderId = record.SenderId;
			pbRecord.ReceiverId = record.ReceiverId;

			pbRecord.Request = new FightRequest ();
			pbRecord.Request.BehaviorType = record.BehaviorType;
			pbRecord.Request.IntPropertys = new List<IntProperty>();
			pbRecord.Request.Entitys = new List<FightEntity>();
			pbRecord.Request.ArrayPropertys = new List<ArrayProperty>();
			if (record.IntParaMap != null) {
				foreach (KeyValuePair<int,int> pair in record.IntParaMap) {
					int key = pair.Key;
					int value = pair.Value;
					var p = new IntProperty ();
					p.PropertyType = key;
					p.PropertyValue = value;
					pbRecord.Request.IntPropertys.Add (p);
				}
			}
			if (record.EntityList != null) {
				for (int i = 0; i < record.EntityList.Count; i++) {
					pbRecord.Request.Entitys.Add (CreatePbEntity (record.EntityList [i]));
				}
			}

			if (record.ArrayParaList != null) {
				for (int i = 0; i < record.ArrayParaList.Count; i++) {
					// Each array parameter keeps its key as PropertyType and turns its inner map
					// into an IntProperty list.
					KeyValuePair<int,Dictionary<int,int>> pair = record.ArrayParaList [i];
					var a=new ArrayProperty();
					a.PropertyType = pair.Key;
					a.IntPropertys=new List<IntProperty> ();
					foreach (KeyValuePair<int,int> pair2 in pair.Value) {
                        var p = new IntProperty ();
						p.PropertyType = pair2.Key;
						p.PropertyValue = pair2.Value;
						a.IntPropertys.Add (p);
					}
					pbRecord.Request.ArrayPropertys.Add (a);
				}
			}
				
			return pbRecord;
		}
		#endregion

		//发送战斗结束信息
		public void SendResult(){
			// Only client battles send anything; in server mode this returns without effect.
			if (vo.isClient) {
				if (vo.battleType == 2) { //新手指引
					// For battleType 2, one report per round control goes out in round order, with
					// the last round's result as FightResult.
					InstanceFight fight = new InstanceFight ();
					fight.FloorId = heros.Get<int>("floorId");
					fight.FightResult = clientResult;
					fight.Report = new List<HeroFightReport> ();
					for (int j = 0; j < clientRoundCtrl.Count; j++) {
						fight.Report.Add (clientRoundCtrl [j].GetResultInfo ());
					}
					NetworkManager.Instance.Send (1471, fight);
				}

				bool outputFile = false;
				//输出战斗信息
				if (outputFile) {
					GetHeroFightReportRt fightRt = new GetHeroFightReportRt ();
					fightRt.Rt = 1;
					fightRt.Report = new List<HeroFightReport> ();
					for (int j = 0; j < clientRoundCtrl.Count; j++) {
						fightRt.Report.Add (clientRoundCtrl [j].GetResultInfo ());
					}
					byte[] data = GetHeroFightReportRt.SerializeToBytes (fightRt);
					string filePath = Application.dataPath + "/ResourcesAssets/Text/heroFightGuideJson.txt";
					System.IO.File.WriteAllBytes (filePath, data);
				}
			}
		}

		#region 战斗计算部分
		/// <summary>
		/// 回合控制的数据结构
		/// </summary>
		public class RoundControl{
			//战斗管理器
			private LogicMgr logic;
			//实体管理器
			private EntityManager entityMgr;
			//回合战斗记录
			private List<BattleCore.FightLogic.FightRecord> fightRecords;
			//记录回调
			private Action<Client2server.FightRecord> callBack;
			//回合初始化实体信息
			private List<Client2server.FightEntity> initEntityInfo;
			//行动信息 记录
			private List<Client2server.FightRecord> actions;
			//操作记录
			private List<Client2server.OperateRecord> opreateRecords;
			//战斗结果
			private int fightResult;
			//战斗结果信息
			private List<FightStatistics> statistics;
			//第几回合进行的战斗
			private int round=0;
			public RoundControl(int round,int randomKey,FightData atk,FightData def,Action<Client2server.FightRecord> recRecord){
				this.round = round;
				// battleTime comes from the basic config as text, and int.Parse throws if it is
				// null or not a number.
				string temp = ConfigManager.Instance.BasicLoader.GetValue ("battleTime");
				int bTime = int.Parse (temp);

				fightRecords = new List<BattleCore.FightLogic.FightRecord> ();
				callBack = recRecord;
				// Passing OnRecord makes every record the entity manager emits go through this
				// control, into fightRecords and actions, and on to callBack.
				entityMgr = new EntityManager (bTime,randomKey,null,this.OnRecord);
				logic = new LogicMgr (entityMgr, atk,def);
				initEntityInfo = new List<Client2server.FightEntity> ();
				actions = new List<Client2server.FightRecord> ();
			}

			/// <summary>
			/// 逻辑管理器
			/// </summary>
			/// <value>The logic.</value>
			public LogicMgr Logic{
				get { return logic; }
			}

			/// <summary>
			/// 实体管理器
			/// </summary>
			/// <value>The entity mgr.</value>
			public EntityManager EntityMgr{
				get { return entityMgr; }
			}

			/// <summary>
			/// 返回记录
			/// </summary>
			public List<Client2server.FightRecord> Record{
				get { return actions; }
			}

			/// <summary>
			/// 回合开始的实体信息
			/// </summary>
			/// <value>The init entity.</value>
			public List<Client2server.FightEntity> InitEntity{
				get { return initEntityInfo; }
			}

			/// <summary>
			/// 战斗的结果
			/// </summary>
			/// <value>The result of the fight.</value>
			public int FightResult{
				get { return fightResult; }
			}

			/// <summary>
			/// 数据统计
			/// </summary>
			/// <value>The statistics.</value>
			public List<Client2server.FightStatistics> Statistics{
				// Statistics and OpreateRecords stay null until RoundEnd fills them.
				get { return statistics; }
			}

			public List<Client2server.OperateRecord> OpreateRecords{
				get { return opreateRecords; }
			}

			//记录指令
			public void OnRecord(BattleCore.FightLogic.FightRecord record){
				// Keeps the logic record and its protocol form side by side; the callback receives
				// the converted one.
				fightRecords.Add (record);
				Client2server.FightRecord fightRecord = ServerLogic.CreateFightRecord (record);//生成可以记录的对象
				actions.Add (fightRecord);
				if (callBack != null) {
					callBack.Invoke (fightRecord);
				}
			}

			/// <summary>
			/// 回合开始前的数据处理
			/// </summary>
			public void RoundStar(){
				// InitRoundInfo takes this snapshot once per round; later changes to the entities
				// are not reflected in InitEntity.
				for (int i = 0; i < entityMgr.EntityList.Count; i++) {
					initEntityInfo.Add (ServerLogic.CreatePbEntity (entityMgr.EntityList [i]));
				}
			}

			/// <summary>
			/// 战斗回合结束
			/// </summary>
			/// <param name="result">Result.</param>
			public void RoundEnd(int result){
				// AfterFight runs before the recorder's map and the operate list are read, so
				// anything it records is included.
				fightResult = result;
				logic.AfterFight ();
				statistics = new List<Client2server.FightStatistics> ();
				foreach (KeyValuePair<int,int> pair in entityMgr.Recorder.RecordMap) {
					statistics.Add (new Client2server.FightStatistics{ RecordKey = pair.Key,RecordValue = pair.Value});
				}
				opreateRecords=new List<Client2server.OperateRecord>();
				for (int i = 0; i < entityMgr.OperateRecordList.Count; i++) {
					// Each operate record maps OperateType to LaunchUniqueSkill and AutoFight to
					// ResetLaunchUniqueSkillFlag.
					opreateRecords.Add (new Client2server.OperateRecord {
						Frame=entityMgr.OperateRecordList[i].Frame,
						EntityId=entityMgr.OperateRecordList[i].EntityId,
						LaunchUniqueSkill=entityMgr.OperateRecordList[i].OperateType,
						ResetLaunchUniqueSkillFlag=entityMgr.OperateRecordList[i].AutoFight
					});
				}
			}

			//返回战斗记录信息
			public HeroFightReport GetResultInfo(){
				// SendResult calls this after RoundEnd; before RoundEnd, the report's Statistics
				// and OperateRecords are null.
				HeroFightReport report = new HeroFightReport {
					Entitys=this.initEntityInfo,
					Records=this.actions,
					FightResult=this.fightResult,
					Statistics=this.statistics,
					OperateRecords=this.opreateRecords
				};
				return report;
			}
		}
		#endregion

		private static System.Comparison<HeroData> dre;
	}
