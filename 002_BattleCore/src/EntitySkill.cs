/*
 * Shows a hero skill's release effect. OnCreate makes a root at position args[0], spawns the
 * effect from the skill level found by key "20" under that root and binds the root to this entity.
 * OnDestroy removes this entity's effects, destroys every child entity through the factory, then
 * the root.
 */
using UnityEngine;
/// <summary>
/// 技能能量
/// </summary>
public class EntitySkill : BattleEntity
{
    /// <summary>
    /// 根节点
    /// </summary>
    GameObject m_pRoot;

    public override void OnCreate(params object[] args)
    {
        base.OnCreate(args);

        m_pRoot = new GameObject();
        m_pRoot.transform.position = (Vector3)args[0];
        HeroSkillLevelSt level = Singleton<ConfigManager>.Instance.GetHeroSkill((int)this["20"].IntVal);
        Singleton<SpEffectMgr>.Instance.CreateEffectObj(level.releaseEffect, BattleDef.GetPoolNameByModel(ETimeModel), ETimeModel, Id, m_pRoot.transform);
        //挂上自动移除组件
        BattleEntityMono bem = m_pRoot.AddComponent<BattleEntityMono>();
        bem.Init(this);
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        Singleton<SpEffectMgr>.Instance.DelEntityEffect(Id, true);

        for (int i = 0; i < m_lisChild.Count; i++)
        {
            Singleton<BattleEntityFactory>.Instance.DestroyEntity(m_lisChild[i].Id);
        }
        UnityEngine.Object.Destroy(m_pRoot);
    }

}
