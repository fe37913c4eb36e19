/*
 * Represents a troop as a group of soldier child entities. OnCreate reads the configs, creates one
 * EntitySoldier for each "soldiernum" at formation offsets around the born position, and then
 * starts a state machine in Idle. Position, random picks and death queries are answered from the
 * alive soldiers, which GetAliveChild rebuilds into one shared list on every call. Each update
 * scales time for the base unit, ticks the state machine and moves CenterObj to the centroid of
 * the alive soldiers. Soldier deaths are gated by SlgLogic.TryDead, and Rest returns the troop to
 * Idle and the soldiers to their born positions.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Profiling;
using Random = UnityEngine.Random;

/// <summary>
/// 兵种
/// </summary>
public class EntityTroop : EntityUnit
{
    private SoldierSt soldierCVo;
    private ActionRoleSt roleActionCVo;

    private GameObject m_pRoot;                         //  部队的root
    /// <summary>
    /// Cached cast of m_lisChild to soldiers, built by GetAllChild.
    /// </summary>
    private List<EntitySoldier> m_lisSolider;

    /// <summary>
    /// Reused result list of GetAliveChild; every call replaces its contents, so a caller must not
    /// keep it across calls that rebuild it.
    /// </summary>
    private List<EntitySoldier> m_AliveSolider;
    
    private int m_iIndex = 0;

    private NStateMachine<EntityTroop> m_pStateMachine;

    public GameObject CenterObj;
    public EntityUnit AtkTroop; //  进攻目标
    public EntityTroop AtkRushDmgTroop; //  冲锋攻击目标，冲锋结束后被误伤的部队
    public bool IsRushedDmgTroop = false;   //  是否是被冲锋误伤到的部队
    public bool BreakOver;
    public float LastCheckT;
    public bool IsPerDmgTroop = false;  //  true表示该部队会受到穿透模块的伤害，false表示不会受到穿透模块的伤害
    public bool LongShoot;
    
    /// <summary>
    /// Shared by every troop: maps state ids to the state objects used by each troop's state
    /// machine.
    /// </summary>
    private static readonly Dictionary<int, NState<EntityTroop>> DicTroopState = new Dictionary<int, NState<EntityTroop>>
    {
        {TroopState.Idle, TroopState.s_pStateIdle},
        {TroopState.BreakRun, TroopState.s_pStateBreakRun},
        {TroopState.Shoot, TroopState.s_pStateShoot},
        {TroopState.Rush, TroopState.s_pStateRush},
        {TroopState.Defense, TroopState.s_pStateDef},
        {TroopState.Confrontation, TroopState.s_pStateConfrontation},
        {TroopState.SearchAtk, TroopState.s_pStateSearchAtk},
        {TroopState.Global, TroopState.s_pStateGlobal}
    };

    #region 属性
    public override int ArmyType => soldierCVo.armyType;
    
    /// <summary>
    /// HP, GetVelocity and TakeDmg throw NotSupportedException, so callers must not use them on a
    /// troop.
    /// </summary>
    public override int HP => throw new NotSupportedException();

    public override int Index => m_iIndex;
    
    public override bool Left { get => this["24"].IntVal == 0; } // 服务器给的策划表值是：左0 右1 TD为了使用方便permDirLeft值取反

    public override int ObjId { get => this["0"].IntVal; }

    public override EmUnitType UnitType => EmUnitType.Troop;

    /// <summary>
    /// True when no soldier is alive, including a troop created with zero soldiers.
    /// </summary>
    public override bool Dead => GetAliveChild().Count <= 0;

    public GameObject        Root { get => m_pRoot; }
    /// <summary>
    /// 获取可存活的兵奴坐标
    /// </summary>
    /// <returns></returns>
    public override List<Vector3> GetAliveChildPos()
    {
        // Returns a new list, so unlike the result of GetAliveChild it can be kept.
        List<Vector3> posCon = new List<Vector3>();
        List<EntitySoldier> children = GetAliveChild();
        for (var i = 0; i < children.Count; i++)
        {
            posCon.Add(children[i].Pos);
        }
        return posCon;
    }

    public override Vector3 GetForward()
    {
        // Left troops face +X and all others face -X.
        return Left ? Vector3.right : Vector3.left;
    }

    public override Vector3 GetPos()
    {
        return GetTroopCenter();
    }

    /// <summary>
    /// The attack position is ignored. It returns a random alive soldier's position, or the
    /// centroid when none are alive, which is then Vector3.zero.
    /// </summary>
    public override Vector3 GetRandomPos(Vector3 atkPos)
    {
        List<EntitySoldier> children = GetAliveChild();
        if (children.Count > 0)
        {
            int index = Random.Range(0, children.Count);
            return children[index].Pos;
        }
        return GetTroopCenter();
    }

    /// <summary>
    /// Returns the troop itself when no soldier is alive.
    /// </summary>
    public override EntityUnit GetRandomUnit()
    {
        List<EntitySoldier> children = GetAliveChild();
        if(children.Count > 0)
        {
            int index = Random.Range(0, children.Count);
            return children[index];
        }
        return this;
    }

    public override Vector3 GetVelocity()
    {
        throw new NotSupportedException();
    }

    public override void Rest()
    {
        // Only children whose exact type is EntitySoldier are reset; RestFormation then restores
        // every soldier's position.
        ChangeState(TroopState.Idle, false);
        for (var i=0; i < m_lisChild.Count; i++)
        {
            if (m_lisChild[i].GetType() == typeof(EntitySoldier))
            {
                ((EntitySoldier)m_lisChild[i]).Rest();
            }
        }
        RestFormation();
    }

    public override void TakeDmg(int dmg, Vector3 atkPos)
    {
        throw new NotSupportedException();
    }
    #endregion

    public int   CurState { get => m_pStateMachine.CurrentState; }

    public float ShootRange
    {
        get => roleActionCVo.slgShootRange;
    }

    public float MeleeRange
    {
        get => roleActionCVo.slgMeleetRange;
    }

    public ActionRoleSt ActionRoleCVo
    {
        get => roleActionCVo;
    }

    /// <summary>
    /// The configs and the index are read before CreateSoldier, because it needs soldierCVo,
    /// roleActionCVo and Left.
    /// </summary>
    public override void OnCreate(params object[] args)
    {
        base.OnCreate(args);
        soldierCVo = this["soldierConfig"].ObjectVal as SoldierSt;
        roleActionCVo = this["actionRoleConfig"].ObjectVal as ActionRoleSt;
        m_iIndex = this["index"].IntVal;
        
        m_pRoot = new GameObject();
        m_pRoot.transform.position = Vector3.zero;
        m_pRoot.transform.localScale = Vector3.one;
        m_pRoot.transform.localEulerAngles = Vector3.zero;

        //  创建兵
        CreateSoldier();
        
        // The state machine is created after the soldiers, so they already exist when Idle is
        // entered; CenterObj is created only after that.
        m_pStateMachine = new NStateMachine<EntityTroop>(this, DicTroopState, TroopState.Global);
        ChangeState(TroopState.Idle, false);
        CenterObj = new GameObject();
    }

    public override bool HandleMessage(MessageBody body)
    {
        return m_pStateMachine.OnHandleMessage(body);
    }

    public override void OnUpdate(float deltaTime)
    {
        if (m_bDestroy)
        {
            return;
        }

        Profiler.BeginSample("[Debug]EntityTroop.OnUpdate");
        
        Profiler.BeginSample("[Debug]EntityTroop.OnUpdate 1");
        // The base update receives time scaled by TScale before the state machine tick.
        base.OnUpdate(deltaTime * TScale);
        Profiler.EndSample();
        
        Profiler.BeginSample("[Debug]EntityTroop.OnUpdate 2");
        m_pStateMachine.OnUpdate();
        Profiler.EndSample();
        
        
        Profiler.BeginSample("[Debug]EntityTroop.OnUpdate 3");
        // Runs after the state tick, so CenterObj follows the centroid of the soldiers still alive
        // this frame.
        CenterObj.transform.position = GetPos();
        Profiler.EndSample();
        
        Profiler.BeginSample("[Debug]EntityTroop.OnUpdate 4");
        Profiler.EndSample();
        
        Profiler.EndSample();
    }

    public override void OnDestroy()
    {
        // Child soldiers are destroyed through the factory first, then the helper objects; the
        // null checks skip objects that were never created.
        base.OnDestroy();
        for (int i = 0; i < m_lisChild.Count; i++)
        {
            Singleton<BattleEntityFactory>.Instance.DestroyEntity(m_lisChild[i].Id);
        }
        if (CenterObj != null)
        {
            GameObject.Destroy(CenterObj);
        }
        if (m_pRoot != null)
        {
            GameObject.Destroy(m_pRoot);
        }
    }
    
    public void ChangeState(int state, bool returnSame = false, params object[] args)
    {
        m_pStateMachine.ChangeState(state, returnSame, args);
    }

    /// <summary>
    /// Built once and then reused, so later changes to m_lisChild are seen only when bfresh is
    /// true. The cast throws if a child is not an EntitySoldier.
    /// </summary>
    public List<EntitySoldier> GetAllChild(bool bfresh = false)
    {
        if (bfresh || m_lisSolider == null)
        {
            m_lisSolider = m_lisChild.ConvertAll<EntitySoldier>(s => (EntitySoldier)s);
        }

        return m_lisSolider;
    }
    
    /// <summary>
    /// Rebuilds the shared list from each soldier's Alive flag, keeping the order of GetAllChild.
    /// </summary>
    public List<EntitySoldier> GetAliveChild()
    {
        Profiler.BeginSample("[Debug]EntityTroop.GetAliveChild()");

        if (m_AliveSolider == null)
        {
            m_AliveSolider = new List<EntitySoldier>();
        }
        
        m_AliveSolider.Clear();
        for (var i = 0; i < GetAllChild().Count; i++)
        {
            if (GetAllChild()[i].Alive)
            {
                m_AliveSolider.Add(GetAllChild()[i]);
            }
        }
        Profiler.EndSample();
        return m_AliveSolider;
    }

    /// <summary>
    /// Applies the same Alive filter as GetAliveChild without touching its shared list; a null
    /// callback does nothing.
    /// </summary>
    public void TraversalAliveChild(Action<EntitySoldier> cb)
    {
        for (var i = 0; i < GetAllChild().Count; i++)
        {
            if (GetAllChild()[i].Alive)
            {
                cb?.Invoke(GetAllChild()[i]);
            }
        }
    }

    /// <summary>
    /// Edits the shared list that GetAliveChild has just rebuilt from the Alive flags. The next
    /// GetAliveChild call rebuilds it again, so the edit lasts only until then.
    /// </summary>
    public void SoldierAliveChange(EntitySoldier s, bool alive)
    {
        //  确保一下兵的数据
        List<EntitySoldier> children = GetAliveChild();
        if (alive && !children.Contains(s))
        {
            children.Add(s);
        }

        if (!alive && children.Contains(s))
        {
            children.Remove(s);
        }
    }

    /// <summary>
    /// Mean of the alive soldiers' positions: soldiers at (0,0,0) and (2,0,4) give (1,0,2). With
    /// none alive it returns Vector3.zero.
    /// </summary>
    private Vector3 GetTroopCenter()
    {
        List<EntitySoldier> children = GetAliveChild();
        Vector3 resultPos = Vector3.zero;
        //  改成求重心的位置
        for (var i = 0; i < children.Count; i++)
        {
            resultPos += children[i].Pos;
        }
        if (children.Count > 0)
        {
            resultPos = resultPos / (float)children.Count;
        }
        
        return resultPos;
    }
    
    /// <summary>
    /// For each i from 0 to soldiernum-1, the formation offset for this side is added to the
    /// troop's born position; a count of zero or less creates no soldiers.
    /// </summary>
    private void CreateSoldier()
    {
        Vector3 bornPos = (Vector3)this["bornpos"].ObjectVal;

        int soliderNum = this["soldiernum"].IntVal;

        for (int i = 0; i < soliderNum; i++)
        {
            //  需要将position 调整下 辅助方位不需要改变
            Vector3 pos = SlgDef.GetSoldierPosInTroop(Left, i, soldierCVo);
            pos = pos + bornPos;
            //  创建兵
            EntitySoldier soldier = Singleton<BattleEntityFactory>.Instance.CreateBtEntity<EntitySoldier>(TimeModel.SlgBattle);
            //  添加包含关系
            InsertChild(soldier.Id);
            soldier.SetParent(this);
            
            //  做一些初始化
            soldier.EntityAttr.AddAttr("index", VarType.Int, i);
            soldier.EntityAttr.AddAttr("indexx", VarType.Int, i);
            soldier.EntityAttr.AddAttr("indexy", VarType.Int, i);
            soldier.EntityAttr.AddAttr("soldierConfig", VarType.Object, soldierCVo);
            soldier.EntityAttr.AddAttr("actionRoleConfig", VarType.Object, roleActionCVo);
            // Each soldier's world born position is stored so RestFormation can put it back there.
            soldier.EntityAttr.AddAttr("bornpos", VarType.Object, pos);
            // Uses the same encoding as this troop's "24": 0 for a left troop, 1 otherwise.
            soldier.EntityAttr.AddAttr("24", VarType.Int, Left ? 0 : 1);
            // OnCreate is called last, after every attribute has been added.
            soldier.OnCreate();
        }
    }

    private void RestFormation()
    {
        List<EntitySoldier> soldiers = GetAllChild();
        for (int i = 0; i < soldiers.Count; i++)
        {
            //  恢复默认坐标
            soldiers[i].Pos = (Vector3)soldiers[i]["bornpos"].ObjectVal;
        }
    }

    /// <summary>
    /// Partial shuffle over the free soldiers: iteration i picks a random index from i to the end,
    /// and a successful TryDead swaps the chosen soldier into slot i so it cannot be picked again.
    /// With 5 free soldiers and deadNum 2, the first pick comes from 0-4 and the second from 1-4.
    /// When TryDead refuses, no swap happens and that soldier may be picked again. At most as many
    /// soldiers as are free can die.
    /// </summary>
    public void RandomDeadSoldier(int deadNum, Vector3 atkPoint)
    {
        List<EntitySoldier> freeSoldiers = GetFreeSoldier();
        for (int i = 0; i < deadNum; i++)
        {
            if (i < freeSoldiers.Count)
            {
                int index = Random.Range(i, freeSoldiers.Count);
                EntitySoldier dSoldier = freeSoldiers[index];
                // The check uses the soldier's own troop side and army type.
                if (MonoBehaviourSingleton<SlgLogic>.Instance.TryDead(dSoldier.Troop.Left, dSoldier.ArmyType))
                {
                    dSoldier.ChangeState(SoldierState.Die, false, atkPoint);
                    freeSoldiers[index] = freeSoldiers[i];
                    freeSoldiers[i] = dSoldier;
                }
            }
        }
    }
    //死亡
    public void DeadSoldier(EntitySoldier soldier, Vector3 atkPos, bool checkInPreformDead = true)
    {
        // TryDead is asked first, and nothing happens if it refuses. With checkInPreformDead true,
        // a soldier already in InPerformDead is skipped; in either case the soldier must be a
        // child of this troop.
        if (MonoBehaviourSingleton<SlgLogic>.Instance.TryDead(Left, ArmyType))
        {
            if (checkInPreformDead)
            {
                if (IsChild(soldier.Id) && !soldier.InPerformDead)
                {
                    soldier.ChangeState(SoldierState.Die, false, atkPos);
                }
            }
            else
            {
                if (IsChild(soldier.Id))
                {
                    soldier.ChangeState(SoldierState.Die, false, atkPos);
                }
            }
        }
    }
    
    /// <summary>
    /// Returns a new list of alive soldiers that are not yet in InPerformDead.
    /// </summary>
    public List<EntitySoldier> GetFreeSoldier()
    {
        List<EntitySoldier> aliveChildren = GetAliveChild();
        List<EntitySoldier> result = new List<EntitySoldier>();
        for (var i = 0; i < aliveChildren.Count; i++)
        {
            if (!aliveChildren[i].InPerformDead)
            {
                result.Add(aliveChildren[i]);
            }
        }

        return result;
    }

    public EntitySoldier GetCloseSoldier(Vector3 pos)
    {
        // Starts from 999, so only soldiers closer than 999 units can be returned. Returns null
        // when none qualify, and the first soldier wins ties.
        EntitySoldier closeSoldier = null;
        float m_fMinDis = 999f;
        List<EntitySoldier> aliveSoldier = GetAliveChild();
        for (int i = 0; i < aliveSoldier.Count; i++)
        {
            float dis = Vector3.Distance(aliveSoldier[i].Pos, pos);
            if (dis < m_fMinDis)
            {
                m_fMinDis = dis;
                closeSoldier = aliveSoldier[i];
            }
        }

        return closeSoldier;
    }

    /// <summary>
    /// Returns null when no soldier is alive.
    /// </summary>
    public EntitySoldier GetRandomAliveSoldier()
    {
        List<EntitySoldier> aliveSoldier = GetAliveChild();
        if (aliveSoldier.Count > 0)
        {
            int index = Random.Range(0, aliveSoldier.Count);
            return aliveSoldier[index];
        }

        return null;
    }
    
    /// <summary>
    /// Returns true when no soldier is alive, because the loop has nothing to reject.
    /// </summary>
    public bool AliveSoldierInState(int state)
    {
        List<EntitySoldier> aliveSoldier = GetAliveChild();
        for (int i = 0; i < aliveSoldier.Count; i++)
        {
            if (aliveSoldier[i].CurState != state)
            {
                return false;
            }
        }
        
        return true;
    }

    /// <summary>
    /// Checks every soldier, dead ones included; an empty troop gives true.
    /// </summary>
    public bool AllSoldierInState(int state)
    {
        int num = 0;
        List<EntitySoldier> allSoldier = GetAllChild();
        for (int i = 0; i < allSoldier.Count; i++)
        {
            if (allSoldier[i].CurState != state)
            {
                return false;
            }
            num++;
        }
        
        return true;
    }
    
    /// <summary>
    /// Formats side, index and army type, for example "True_2_5".
    /// </summary>
    public override string ToString()
    {
        return $"{Left}_{Index}_{ArmyType}";
    }
}
