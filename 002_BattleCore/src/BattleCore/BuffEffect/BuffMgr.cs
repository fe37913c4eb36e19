/*
 * Holds the table that maps each skill small type to a strategy object, plus the helpers that
 * strategies call from OnAttach to hook handlers onto a buff. Each Register method wraps a handler
 * typed to a Buff subtype in a delegate over the base Buff type. It then appends that delegate to
 * a per-handle-point list inside one of the buff's own handler maps. Callers look up the list for
 * a point and invoke its entries in order. The strategies shown keep per-buff data, such as
 * NextTakeEffectTime, on the buff rather than in their own fields.
 */
using System;
using System.Collections.Generic;
using BattleCore.FightLogic;
using BattleCore.Constg;
using BattleCore.Common;

namespace BattleCore.BuffEffect
{
	public class BuffMgr
	{
	    public BuffMgr()
	    {
	        
	    }

	    /// <summary>
	    /// Each call hands the factory one strategy object, created here, for that skill small
	    /// type. Some types map to classes whose names differ from the type name, for example
	    /// SKILL_XISHOUSHANGHAI to HudunStrategy, so look up by the enum.
	    /// </summary>
	    public static void Init()
	    {
	        BuffStrategyFactory.RegisterStrategy(SkillSmallTypeEnum.SKILL_BATI, new BatiStrategy());
	        BuffStrategyFactory.RegisterStrategy(SkillSmallTypeEnum.SKILL_BEIHOUSHOUSHANGJIASHEN, new BeihoushanghaijiashenStrategy());
	        BuffStrategyFactory.RegisterStrategy(SkillSmallTypeEnum.SKILL_BEIHOUZAOCHENGSHANGHAIJIASHEN, new Beihouzaochengshanghaijiashen());
	        BuffStrategyFactory.RegisterStrategy(SkillSmallTypeEnum.SKILL_CHENMO, new ChenmoStrategy());
	        BuffStrategyFactory.RegisterStrategy(SkillSmallTypeEnum.SKILL_CHIXUSHANGHAI, new ChixushanghaiStrategy());
	        BuffStrategyFactory.RegisterStrategy(SkillSmallTypeEnum.SKILL_CHIXUZHILIAO, new ChixuzhiliaoStrategy());
	        
	        BuffStrategyFactory.RegisterStrategy(SkillSmallTypeEnum.SKILL_CHUFAJINENG, new ChufajinnegStrategy());
	        BuffStrategyFactory.RegisterStrategy(SkillSmallTypeEnum.SKILL_DINGREN, new DingrenbiaojiStrategy());
	        BuffStrategyFactory.RegisterStrategy(SkillSmallTypeEnum.SKILL_DINGSHEN, new DingshenStrategy());
	        BuffStrategyFactory.RegisterStrategy(SkillSmallTypeEnum.SKILL_DINGWEI, new DingweibiaojiStrategy());
	        BuffStrategyFactory.RegisterStrategy(SkillSmallTypeEnum.SKILL_FANTAN, new FantanStrategy());
	        BuffStrategyFactory.RegisterStrategy(SkillSmallTypeEnum.SKILL_DOTSHANGHAIJIASHEN, new DotshanghaijiashenStrategy());
	        BuffStrategyFactory.RegisterStrategy(SkillSmallTypeEnum.SKILL_FAFANGJIANSHANG, new FashujianshangStrategy());
	        BuffStrategyFactory.RegisterStrategy(SkillSmallTypeEnum.SKILL_FAGONGJIASHANG, new FashujiashangStrategy());
	        BuffStrategyFactory.RegisterStrategy(SkillSmallTypeEnum.SKILL_FUHUO, new FuhuoStrategy());
	        BuffStrategyFactory.RegisterStrategy(SkillSmallTypeEnum.SKILL_GONGKU, new GongkuStrategy());
	        BuffStrategyFactory.RegisterStrategy(SkillSmallTypeEnum.SKILL_GUANLIANJINNENG, new LaunchSkillStrategy());
	        BuffStrategyFactory.RegisterStrategy(SkillSmallTypeEnum.SKILL_MEIHUO, new MeihuoStrategy());
	        BuffStrategyFactory.RegisterStrategy(SkillSmallTypeEnum.SKILL_YIDONGSHIFANGJINENG, new MoveLaunchSkillStrategy());
	        BuffStrategyFactory.RegisterStrategy(SkillSmallTypeEnum.SKILL_SHUXINGBIANHUAN, new ShuxingbianhuaStrategy());
	        BuffStrategyFactory.RegisterStrategy(SkillSmallTypeEnum.SKILL_TUJIN, new TujinStrategy());
	        BuffStrategyFactory.RegisterStrategy(SkillSmallTypeEnum.SKILL_WUDI, new WudiStrategy());
	        BuffStrategyFactory.RegisterStrategy(SkillSmallTypeEnum.SKILL_WUFANGJIANSHANG, new WulijianshangStrategy());
	        BuffStrategyFactory.RegisterStrategy(SkillSmallTypeEnum.SKILL_WUGONGJIASHANG, new WulijiashangStrategy());
	        BuffStrategyFactory.RegisterStrategy(SkillSmallTypeEnum.SKILL_XISHOUSHANGHAI, new HudunStrategy());
	        BuffStrategyFactory.RegisterStrategy(SkillSmallTypeEnum.SKILL_XUANYUN, new XuanyunStrategy());
	        BuffStrategyFactory.RegisterStrategy(SkillSmallTypeEnum.SKILL_ZHIKONG, new ZhikongStrategy());
            BuffStrategyFactory.RegisterStrategy(SkillSmallTypeEnum.SKILL_ZUZHIHUIFU, new JinliaoStrategy());
            BuffStrategyFactory.RegisterStrategy(SkillSmallTypeEnum.SKILL_FIX_CHIXUHUIXUE, new FixChixuhuixueStrategy());
            BuffStrategyFactory.RegisterStrategy(SkillSmallTypeEnum.SKILL_FIX_CHIXUHUIQI, new FixChixuhuiqiStrategy());
        }
        
	    /// <summary>
	    /// Wraps the typed handler so it can sit in the buff's Buff-typed map; the is-test means
	    /// the handler only runs for buffs of the subtype it was written for.
	    /// </summary>
	    public static void RegisterDefaultBuffHandle<T>(T buff, BuffTakeEffectTimeEnum handlePoint, Action<T> handle) where T : Buff
	    {
	        Action<Buff> action = (bf) =>
	        {
	            if (bf is T)
	            {
	                handle(bf as T);
	            }
	        };
	        // GetOrPut creates the list for a handle point on first use. Later registrations at
	        // the same point append to it, so several handlers can share a point and run in
	        // registration order when callers walk the list by index.
	        List<Action<Buff>> bfs = buff.DefaultHandleMap.GetOrPut(handlePoint, () => new List<Action<Buff>>());
	        bfs.Add(action);
	    }
	    
	    /// <summary>
	    /// Same wrapping for yes/no checks, stored in CheckHandleMap; a buff of another subtype
	    /// answers false.
	    /// </summary>
	    public static void RegisterCheckBuffHandle<T>(T buff, BuffTakeEffectTimeEnum handlePoint, Func<T, bool> handle) where T : Buff
	    {
	        Func<Buff, bool> func = (bf) =>
	        {
	            if (bf is T)
	            {
	                return handle(bf as T);
	            }
	            return false;
	        };
	        List<Func<Buff, bool>> bfs = buff.CheckHandleMap.GetOrPut(handlePoint, () => new List<Func<Buff, bool>>());
	        bfs.Add(func);
	    }
	    
	    /// <summary>
	    /// Registers a handler that receives an entity, the buff and a hurt value but returns
	    /// nothing; it lands in AfterHurtHandleMap, separate from the map used for changing damage.
	    /// </summary>
	    public static void RegisterFantanBuffHandle<T>(T buff, BuffTakeEffectTimeEnum handlePoint, Action<Entity, T, int> handle) where T : Buff
	    {
	        Action<Entity, Buff, int> action = (entity, bf, hurt) =>
	        {
	            if (bf is T)
	            {
	                handle(entity, bf as T, hurt);
	            }
	        };
	        List<Action<Entity, Buff, int>> bfs = buff.AfterHurtHandleMap.GetOrPut(handlePoint, () => new List<Action<Entity, Buff, int>>());
	        bfs.Add(action);
	    }
	    
	    /// <summary>
	    /// Registers a damage-rewriting handler in BeHurtHandleMap. Callers such as the
	    /// damage-over-time tick feed each handler's return value into the next, so a handler that
	    /// does not apply must return the hurt it was given.
	    /// </summary>
	    public static void RegisterChangeHurtBuffHandle<T>(T buff, BuffTakeEffectTimeEnum handlePoint, Func<Entity, T, int, int> handle) where T : Buff
	    {
	        Func<Entity, Buff, int, int> func = (entity, bf, hurt) =>
	        {
	            if (bf is T)
	            {
	                return handle(entity, bf as T, hurt);
	            }
	            return 0;
	        };
	        List<Func<Entity, Buff, int, int>> bfs = buff.BeHurtHandleMap.GetOrPut(handlePoint, () => new List<Func<Entity, Buff, int, int>>());
	        bfs.Add(func);
	    }
	    
	    /// <summary>
	    /// Registers a check that also receives an int range value, stored in
	    /// CheckDistanceHandleMap under the given point.
	    /// </summary>
	    public static void RegisterCheckDistanceBuffHandle<T>(T buff, BuffTakeEffectTimeEnum handlePoint, Func<T, int, bool> handle) where T : Buff
	    {
	        Func<Buff, int, bool> func = (bf, range) =>
	        {
	            if (bf is T)
	            {
	                return handle(bf as T, range);
	            }
	            return false;
	        };
	        List<Func<Buff, int, bool>> bfs = buff.CheckDistanceHandleMap.GetOrPut(handlePoint, () => new List<Func<Buff, int, bool>>());
	        bfs.Add(func);
	    }
	}
}
