/*
 * Exposes AnimSpriteCreator's protected operations behind a key check. Each public _Visit method
 * compares the caller's key with the one given to the constructor; on a mismatch it logs an error
 * and does nothing or returns null. The constructor also passes its key to SetVisitKey, where only
 * the first creator's key is stored statically, and spawned sprites receive that static key. Of
 * the three Refresh wrappers, RefreshLifeTime_Visit is the one whose SetParticles call pushes the
 * changes the other two make.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Profiling;

namespace GameFramework.SpriteAnim
{
    /// <summary>
    /// 原AnimSpriteCreator访问类
    /// 原来AnimSprite手法总感觉不行,直接暴露了也不对
    /// 请把唯一的创建地点设置为Creator
    /// </summary>
    public class CreatorVisitor : AnimSpriteCreator
    {
        private int m_visitKey = 0;
        /// <summary>
        /// m_visitKey is per instance, while the base class's static key keeps only the first key
        /// it is given.
        /// </summary>
        public CreatorVisitor(Interface_AnimSpriteSupportTemplate interface_direct, GameObject go, string altasName, Material m_material, int initialCount, int visitKey)
            : base(interface_direct, go, altasName, m_material, initialCount)
        {
            m_visitKey = visitKey;
            SetVisitKey(visitKey);
        }

        /// <summary>
        /// 对象池回收反馈
        /// </summary>
        public void Dispose_Visit()
        {
            base.Dispose();
        }

        /// <summary>
        /// 权限检验
        /// </summary>
        /// <param name="visitKey"></param>
        /// <returns></returns>
        public bool CheckVisitAuthority(int visitKey)
        {
            // A mismatch is reported through Debug.LogError and returns false, and the caller then
            // skips the operation.
            if (m_visitKey != visitKey)
            {
                Debug.LogError("非法VIsitor！！！！！");
                return false;
            }
            return true;
        }

        /// <summary>
        /// 设置属性
        /// </summary>
        /// <param name="block"></param>
        /// <param name="visitKey"></param>
        public void SetPropertyBlock_Visit(MaterialPropertyBlock block, int visitKey)
        {
            if (CheckVisitAuthority(visitKey))
            {
                base.SetPropertyBlock(block);
            }
        }

        /// <summary>
        /// 获得属性
        /// </summary>
        /// <param name="block"></param>
        /// <param name="visitKey"></param>
        public void GetPropertyBlock_Visit(MaterialPropertyBlock block, int visitKey)
        {
            if (CheckVisitAuthority(visitKey))
            {
                base.GetPropertyBlock(block);
            }
        }

        /// <summary>
        /// 设置序列帧动画
        /// </summary>
        /// <param name="visitKey"></param>
        public void SetTextureSheetAnimation_Visit(int visitKey)
        {
            if (CheckVisitAuthority(visitKey))
            {
                // The sheet is filled only if it is empty; otherwise only the material texture is
                // refreshed.
                base.SetTextureSheetAnimation(true);
            }
        }

        public AnimSprite AddParticleFromUnitPars_Visit(string spriteName, int visitKey)
        {
            if (CheckVisitAuthority(visitKey))
            {
                // Returns null when the key check fails, so callers must handle the missing
                // sprite.
                return base.AddParticleFromUnitPars(spriteName);
            }
            return null;
        }

        /// <summary>
        /// 添加粒子
        /// </summary>
        /// <param name="spriteName"></param>
        /// <param name="count"></param>
        /// <param name="visitKey"></param>
        public AnimSprite[] AddParticleFromUnitPars_Visit(string spriteName, int count, int visitKey)
        {
            if (CheckVisitAuthority(visitKey))
            {
                // Argument order differs from the base overload: name then count here, count then
                // name there.
                return base.AddParticleFromUnitPars(count, spriteName);
            }
            return null;
        }

        /// <summary>
        /// 强制删除所选粒子
        /// </summary>
        /// <param name="sprites"></param>
        /// <param name="visitKey"></param>
        public void ForceRemoveParticle_Visit(List<AnimSprite> sprites, int visitKey)
        {
            if (CheckVisitAuthority(visitKey))
            {
                base.ForceRemoveParticle(sprites);
            }
        }

        /// <summary>
        /// 强制删除所选粒子
        /// </summary>
        /// <param name="sprite"></param>
        /// <param name="visitKey"></param>
        public void ForceRemoveParticle_Visit(AnimSprite sprite, int visitKey)
        {
            if (CheckVisitAuthority(visitKey))
            {
                base.ForceRemoveParticle(sprite);
            }
        }

        /// <summary>
        /// 更新粒子方向
        /// </summary>
        public void RefreshDirection_Visit(int visitKey)
        {
            Profiler.BeginSample("SpriteParticle.RefreshDirection_Visit");
            if (CheckVisitAuthority(visitKey))
            {
                // The profiler sample wraps the key check too, so a rejected call still appears in
                // the profile.
                base.RefreshDirection();
            }
            Profiler.EndSample();
        }

        /// <summary>
        /// 更新所有粒子的位置
        /// </summary>
        public void RefreshPositions_Visit(int visitKey)
        {
            Profiler.BeginSample("SpriteParticle.RefreshPositions_Visit");
            if (CheckVisitAuthority(visitKey))
            {
                base.RefreshPositions();
            }
            Profiler.EndSample();
        }

        public void SetRanderPriority_Visit(float priority, int visitKey)
        {
            if (CheckVisitAuthority(visitKey))
            {
                // Priority is negated into sortingFudge by the base method.
                base.SetRanderPriority(priority);
            }
        }

        /// <summary>
        /// 更新粒子生命时间以执行更新动画效果
        /// </summary>
        public void RefreshLifeTime_Visit(int visitKey)
        {
            Profiler.BeginSample("SpriteParticle.RefreshLifeTime_Visit");
            if (CheckVisitAuthority(visitKey))
            {
                base.RefreshLifeTime();
            }
            Profiler.EndSample();
        }
    }
}
