/*
 * Loads a role model prefab from its config path, places it under a container, and drives its
 * animation through one of four animation components chosen by the config's action type. LoadModel
 * requests the prefab, and LoadModelDone then parents and scales it and runs InitAnimation before
 * InitShadow. It fires the load callback before any deferred play. A PlayClip call made before
 * loading finishes is stored and replayed once. DelActor marks the actor so that a late load is
 * discarded and end-of-animation callbacks stop.
 */
using System;
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class Actor
{
    public const string cShadowNodeName = "ProShadow";        //Eflat 阴影节点 
    public const string cPaperNodeName = "Paper";             //paper模式的Render节点名
    public const string cSpineNodeName = "skeleton";          //spine模式的Render节点名


    private bool m_bDelFlag;                                  //container请求销毁Actor标记
    private GameObject m_pParent;                             //容器节点

    private ActionRoleSt m_pActionRoleConf;                   //表数据配置
    private TimeModel m_eTimeModel;

    private GameObject m_pModelRoot;                          //动作模型根节点
    private GameObject m_pRenderNode;                         //渲染节点      用于获取相关组件
    private GameObject m_pShadowNode;                         //阴影节点      按模型传过来的名字查找 设置状态
    private IAnimationComp m_pAniComp;                        //动作播放组件
    /// <summary>
    /// Holds only the latest PlayClip request made while m_pAniComp is null; each such call
    /// overwrites it.
    /// </summary>
    private System.Action loadDonePlay;                       //直接播放动作
    private System.Action loadDone;                           //模型加载完成
    private System.Action<string,string> animationEndDone;    //动作播放完成时的回调
    /// <summary>
    /// Passed only to the Spine component's Init.
    /// </summary>
    private int m_iBindingId;
    public Actor(GameObject parent, ActionRoleSt roleConf, TimeModel tModel, System.Action loadDone, System.Action<string,string> aniEnd, int bindingId = 0)
    {
        this.m_pParent = parent;
        m_pActionRoleConf = roleConf;
        this.m_eTimeModel = tModel;
        this.loadDone = loadDone;
        this.animationEndDone = aniEnd;
        this.m_iBindingId = bindingId;
        this.m_bDelFlag = false;
    }

    public ActionRoleSt ActionRoleConf => m_pActionRoleConf;

    public IAnimationComp AniComp => m_pAniComp;

    public GameObject GoModelRoot => m_pModelRoot;

    public GameObject GoRenderNode => m_pRenderNode;

    public GameObject GoShadowNode => m_pShadowNode;

    public void LoadModel()
    {
        string ModelObjPath = this.m_pActionRoleConf.path;

        // The loaded object is delivered through LoadModelDone rather than returned here.
        ResFunc.ReadSimpleRes<GameObject>(null, ResExtType.Prefab, ModelObjPath, null,LoadModelDone);
    }

    /// <summary>
    /// 模型加载完成
    /// </summary>
    /// <param name="go"></param>
    void LoadModelDone(GameObject go,int reqId)
    {
        // A failed load returns silently: loadDone and any deferred play never run, and m_pAniComp
        // stays null.
        if (go == null)
            return;

        // DelActor may have run while the load was pending, so the new instance is destroyed
        // instead of kept.
        if (m_bDelFlag)
        {
            Debugger.LogFormat("容器已经被删除 放弃实例化出来的模型 直接删除");
            GameObject.Destroy(go);
            return;
        }
        m_pModelRoot = go;

        ResFunc.AddLifeRef(m_pModelRoot, m_pActionRoleConf.path);

        //实例化为容器的子对象
        if (this.m_pParent != null)
        {
            // Parenting comes before the layer call below, so the model is already under the
            // container when SetChildLayer runs.
            m_pModelRoot.transform.SetParent(this.m_pParent.transform);
            //根据容器设置层级
            ExtendClass.SetChildLayer(m_pParent.transform, m_pParent.layer);
        }
        //设置模型类的缩放，位置，角度
        m_pModelRoot.transform.localScale = Vector3.one * m_pActionRoleConf.GetScale(m_eTimeModel);
        m_pModelRoot.transform.localEulerAngles = Vector3.zero;
        m_pModelRoot.transform.localPosition = Vector3.zero;
        //请求当前模型下对应的所有配置动作动画
        //加载并初始化动画组件
        InitAnimation();

        // Must follow InitAnimation, which sets the m_pRenderNode that InitShadow searches.
        InitShadow();
        loadDone?.Invoke();
        // Runs after loadDone, so the container's load handler sees the model before a queued clip
        // starts.
        loadDonePlay?.Invoke();
    }

    /// <summary>
    /// 销毁
    /// </summary>
    public void DelActor()
    {
        // Only sets the flag and does not destroy a model already loaded. It blocks later loads
        // and silences animation-end callbacks.
        m_bDelFlag = true;
    }


    /// <summary>
    /// 初始化动画组建
    /// </summary>
    void InitAnimation()
    {
        // If no branch matches, or a required node or component is missing, m_pAniComp stays null.
        // Later PlayClip calls then only store a deferred closure that nothing invokes again.
        if (m_pActionRoleConf.actionType == BattleDef.Model_Frame)
        {
            var paperNode = m_pModelRoot.transform.Find(cPaperNodeName);
            if (paperNode != null)
            {
                m_pRenderNode = paperNode.gameObject;
                // Frame mode expects UvAnimationComp already on the Paper node; it is looked up,
                // not added.
                var uvComp = m_pRenderNode.GetComponent<UvAnimationComp>();
                if (uvComp != null)
                {
                    uvComp.Init(m_pRenderNode,OnAnimationEnd, m_eTimeModel);
                    m_pAniComp = uvComp;
                }
                else
                    Debugger.LogFormat("{0}  节点没有UvAnimation脚本 ", m_pModelRoot.name);
            }
            else
                Debugger.LogFormat("{0}  节点下没有 Paper ", m_pModelRoot.name);
        }
        else if (m_pActionRoleConf.actionType == BattleDef.Model_Type_3D)
        {
            // Searches the model and its children for the first Animation, and AnimationComp is
            // added to that node at runtime.
            Animation anim = m_pModelRoot.GetComponentInChildren<Animation>();
            if (anim != null)
            {
                m_pRenderNode = anim.gameObject;
                AnimationComp ac = m_pRenderNode.AddComponent<AnimationComp>();
                ac.Init(m_pRenderNode,OnAnimationEnd, m_eTimeModel);
                m_pAniComp = ac;
            }
            else
                Debugger.LogFormat("{0} 下没有Animation组件!!!", m_pModelRoot.name);
        }
        else if (m_pActionRoleConf.actionType == BattleDef.Model_Type_Spine)
        {
            // Spine mode uses the direct child named skeleton; Find with a plain name does not
            // search deeper levels.
            var tempSpineNode = m_pModelRoot.transform.Find(cSpineNodeName);
            if (tempSpineNode != null)
            {
                m_pRenderNode = tempSpineNode.gameObject;
                SpineEAniComp sac = m_pRenderNode.AddComponent<SpineEAniComp>();
                sac.Init(m_pRenderNode, m_pModelRoot, this.m_iBindingId, m_pActionRoleConf,OnAnimationEnd, m_eTimeModel);
                m_pAniComp = sac;
            }
            else
                Debugger.LogFormat("{0}  下没有Spine节点", m_pModelRoot.name);
        }
        else if (m_pActionRoleConf.actionType == BattleDef.Model_TpSheet)
        {

            // TpSheet mode uses the same Paper node name as frame mode but needs TpSheetUvComp
            // instead.
            var tempSpineNode = m_pModelRoot.transform.Find(cPaperNodeName);
            if (tempSpineNode != null)
            {
                m_pRenderNode = tempSpineNode.gameObject;
             
                TpSheetUvComp uvComp = m_pRenderNode.GetComponent<TpSheetUvComp>();
                if (uvComp != null)
                {
                    uvComp.Init(m_pRenderNode, OnAnimationEnd, m_eTimeModel);
                    m_pAniComp = uvComp;
                }
                else
                    Debugger.LogFormat("{0}  节点没有TpSheetUvComp脚本 ", m_pModelRoot.name);
            }
            else
                Debugger.LogFormat("{0}  节点下没有 Paper ", m_pModelRoot.name);
        }

    }

    /// <summary>
    /// 动作播放完成
    /// </summary>
    /// <param name="actionEnum"></param>
    /// <param name="clipName"></param>
    private void OnAnimationEnd(string actionEnum, string clipName)
    {
        // Drops end events once DelActor has run, so the container gets no notice about an actor
        // it removed.
        if (this.m_bDelFlag)
            return;
        //抛出事件通知 模型容器该动画已播放完成
        this.animationEndDone?.Invoke(actionEnum, clipName);
    }

    /// <summary>
    /// 播放动画
    /// </summary>
    /// <param name="actionEnum"></param>
    /// <param name="isLoop">是否循环播放</param>
    public void PlayClip(string actionEnum, bool isLoop, string actionIndex="", float delay=0)
    {
        // Invalid action names are ignored before anything is played or deferred.
        if (!RoleActionEnum.ValidAction(actionEnum))
            return;
        
        // The clip key is actionEnum followed by actionIndex, e.g. "A" with index "2" looks up
        // "A2"; an empty index uses actionEnum alone.
        if (m_pAniComp != null)
            m_pAniComp.Play(actionEnum, this.m_pActionRoleConf[actionEnum + actionIndex], isLoop, delay);
        else
            this.loadDonePlay = ()=> { if (m_pAniComp != null) m_pAniComp.Play(actionEnum, this.m_pActionRoleConf[actionEnum + actionIndex], isLoop, delay); };
            
    }

    public void PlayClip(int modelType, string actionId, bool isLoop, System.Action finishDone=null)
    {
        // actionId must be an integer string. int.Parse throws FormatException otherwise, and in
        // the deferred case that throw happens inside LoadModelDone.
        if (m_pAniComp != null)
            m_pAniComp.Play(actionId, int.Parse(actionId), isLoop, finishDone);
        else
            this.loadDonePlay = () => { if (m_pAniComp != null) m_pAniComp.Play(actionId, int.Parse(actionId), isLoop, finishDone); } ;
          

    }

    public void PlayClip(string actionEnum, bool isLoop, System.Action finishDone, string actionIndex = "")
    {
        if (!RoleActionEnum.ValidAction(actionEnum))
            return;
      
        // Same clip lookup as the delay overload, but finishDone is passed to the component
        // instead of a delay.
        if (m_pAniComp != null)
            m_pAniComp.Play(actionEnum, this.m_pActionRoleConf[actionEnum + actionIndex], isLoop, finishDone);
        else
            this.loadDonePlay = () => { if (m_pAniComp != null) m_pAniComp.Play(actionEnum, this.m_pActionRoleConf[actionEnum + actionIndex], isLoop, finishDone); };
           

    }

    /// <summary>
    /// 初始化阴影
    /// </summary>
    void InitShadow()
    {
        // Without a render node, as after a failed InitAnimation, no shadow lookup is made.
        Transform s = m_pRenderNode != null ? m_pRenderNode.transform.Find(cShadowNodeName) : null;
        if (s != null)
        {
            m_pShadowNode = s.gameObject;
        }
    }

    public void ShadowEnable(bool state)
    {
        // No-op when the model is not loaded yet or has no ProShadow node under its render node.
        if (m_pShadowNode != null)
        {
            m_pShadowNode.gameObject.SetActive(state);
        }
    
    }
}
