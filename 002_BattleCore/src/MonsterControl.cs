/*
 * Plays one world-map monster's idle, attack and die frame animations on its child named ani,
 * through a TpSheetUvComp. Init stores the prototype id, sets up the component and picks a random
 * facing, which idle and die reuse while attack always flips. Frame ids come from WorldResMgr for
 * actions 0, 1 and 2, and a frame plays only when the action-frame config contains it.
 */
using UnityEngine;
using Assets.Script;


/// <summary>
/// 怪物控制
/// </summary>
public class MonsterControl : MonoBehaviour
{

    private int _monsterProtoId;
    TpSheetUvComp tpUvComp;
    private bool flip = false;


    public void Init(int monsterProtoId)
    {
        _monsterProtoId = monsterProtoId;
        InitAni();
        System.Random random = new System.Random();
        // Next(0, 2) returns 0 or 1, which Convert.ToBoolean turns into false or true.
        flip = System.Convert.ToBoolean(random.Next(0, 2));
    }
    
    /// <summary>
    /// 播放待机
    /// </summary>
    public void PlayIdle()
    {
        var frameId = Singleton<WorldResMgr>.Instance.GetMonsterFrameId(_monsterProtoId, 0);
        LoadAndPlay(frameId);
        // Reapplies the facing chosen in Init after the new frame starts.
        tpUvComp.SetFlip(flip);
    }

    /// <summary>
    /// 播放攻击
    /// </summary>
    public void PlayAtk()
    {
        var frameId = Singleton<WorldResMgr>.Instance.GetMonsterFrameId(_monsterProtoId, 1);
        LoadAndPlay(frameId);
        // The attack pose is always flipped, whatever facing Init picked.
        tpUvComp.SetFlip(true);
    }

    /// <summary>
    /// 播放死亡
    /// </summary>
    public void PlayDie()
    {
        var frameId = Singleton<WorldResMgr>.Instance.GetMonsterFrameId(_monsterProtoId, 2);
        LoadAndPlay(frameId);
        tpUvComp.SetFlip(flip);
    }
    
    
    private void LoadAndPlay(int frameId)
    {
        if (!ConfigManager.Instance.DicActionFrame.ContainsKey(frameId))
        {
            Debug.LogFormat("{0} 没有在actionFrame表中找到", frameId);
        }
        else if (tpUvComp != null)
        {
            tpUvComp.Play(null, frameId, true);
        }
    }


    /// <summary>
    /// 初始化节点 设置碰撞盒等
    /// </summary>
    void InitAni()
    {
        Transform obje = gameObject.transform.Find("ani");
        if (obje == null)
        {
            Debug.Log("ani 节点为空");
        }
        else
        {
            tpUvComp = obje.gameObject.GetComponent<TpSheetUvComp>();
            // Setup runs only when the component is new; a reused component is not initialised
            // again and keeps its material and sort order.
            if (tpUvComp == null)
            {
                tpUvComp = obje.gameObject.AddComponent<TpSheetUvComp>();
                tpUvComp.Init(obje.gameObject, null, TimeModel.Others);
                Renderer rd = obje.gameObject.GetComponent<Renderer>();
                if (rd != null && rd.sharedMaterial != null)
                {
                    // The material is registered under the path of the idle frame (action 0).
                    int frameId = Singleton<WorldResMgr>.Instance.GetMonsterFrameId(_monsterProtoId, 0);
                    ActionFrameSt actionFrameSt;
                    ConfigManager.Instance.DicActionFrame.TryGetValue(frameId, out actionFrameSt);
                    if (actionFrameSt != null)
                    {
                        tpUvComp.AddMaterial(actionFrameSt.tpMaterialPath, rd.sharedMaterial);
                    }
                }

                GameObjectUtil.Instance.ChangeSortOrder(obje.gameObject, "9", 1);
            }
        }
    }

    public void SetFlip(bool bFilp)
    {
        tpUvComp.SetFlip(bFilp);
    }
}
