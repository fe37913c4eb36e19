/*
 * Wraps AnimSprite so its animation calls are gated by a key. A creator takes an instance from
 * MemoryPoolMgr and binds it with SetSystemNode_v to itself and the shared key. Each _v method
 * then runs the AnimSprite operation only when the caller's key matches, logging an error
 * otherwise. The parameterless constructor lets the memory pool create unbound instances, and
 * Dispose_v lets the creator's Dispose release the sprite.
 */
using UnityEngine;

namespace GameFramework.SpriteAnim
{
    /// <summary>
    /// 动画访问者类
    /// </summary>
    public class SpriteVisitor : AnimSprite, IMemoryPoolInterface
    {
        /// <summary>
        /// Stays 0 until a constructor or SetSystemNode_v binds the visitor.
        /// </summary>
        private int m_visitKey = 0;

        /// <summary>
        /// 构造函数
        /// </summary>
        public SpriteVisitor(AnimSpriteCreator m_SystemNode, int visitKey) : base(m_SystemNode)
        {
            m_visitKey = visitKey;
        }

        /// <summary>
        /// 构造函数不带节点
        /// </summary>
        public SpriteVisitor()
        {
        }

        /// <summary>
        /// 设置节点
        /// </summary>
        /// <param name="m_SystemNode"></param>
        /// <param name="visitKey"></param>
        public void SetSystemNode_v(AnimSpriteCreator m_SystemNode, int visitKey)
        {
            // Rebinding a pooled instance replaces both the node and the key.
            SetSystemNode(m_SystemNode);
            m_visitKey = visitKey;
        }

        /// <summary>
        /// 权限检验
        /// </summary>
        /// <param name="visitKey"></param>
        /// <returns></returns>
        public bool CheckVisitAuthority(int visitKey)
        {
            // Returns false on a mismatch, so the wrapped call is skipped.
            if (m_visitKey != visitKey)
            {
                Debug.LogError("非法VIsitor！！！！！");
                return false;
            }
            return true;
        }

        public void Dispose_v()
        {
            Dispose();
        }

        /// <summary>
        /// visitor播放单动画
        /// </summary>
        /// <param name="visitKey"></param>
        public void PlayAnimation_v(int visitKey)
        {
            if (CheckVisitAuthority(visitKey))
            {
                PlayAnimation();
            }
        }

        /// <summary>
        /// visitor停止所有动画
        /// </summary>
        /// <param name="visitKey"></param>
        public void StopSpriteAnimation_v(int visitKey)
        {
            if (CheckVisitAuthority(visitKey))
            {
                StopSpriteAnimation();
            }
        }

        /// <summary>
        /// visitor开始动画，执行移动效果
        /// </summary>
        /// <param name="moveAction"></param>
        /// <param name="visitKey"></param>
        /// <param name="diferentFrame"></param>
        public void PlayAnimation_v(SpriteMoveAction moveAction, int visitKey, bool diferentFrame = true)
        {
            if (CheckVisitAuthority(visitKey))
            {
                // diferentFrame is passed through unchanged and defaults to true.
                PlayAnimation(moveAction, diferentFrame);
            }
        }
    }
}
