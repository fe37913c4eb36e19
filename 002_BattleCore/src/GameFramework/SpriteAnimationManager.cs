/*
 * Plays frame-by-frame sprite animations from one scene-wide MonoBehaviour. PlayAnimation takes a
 * SpriteAnimation from the atlas's SpriteAnimationPool, turns it to face along the main camera's
 * forward and shows frame 1. Update then advances each tracked animation one frame per FrameTime.
 * When an animation passes its last frame, it either restarts or, once its loop budget is spent,
 * goes back to its pool. Frames are drawn only for renderers inside the camera's view, but the
 * index advances either way.
 */
using System.Collections.Generic;
using GameFramework.SpriteAnim;
using UnityEngine;

namespace GameFramework
{
    /// <summary>
    /// 精灵动画管理器(Animation)
    /// 系统中只有一个实例，管理场景中的所有帧动画对象的生命周期。
    /// </summary>
    public class SpriteAnimationManager : MonoBehaviourSingleton<SpriteAnimationManager>
    {
        /// <summary>
        /// Stays null until the first PlayAnimation call, and Update does nothing until then.
        /// </summary>
        private Camera m_mainCamera;

        private Transform rootNodeTrans;
        private List<SpriteAnimation> m_animations = new List<SpriteAnimation>(16);

        public Transform RootNodeTrans => rootNodeTrans;

        private void Start()
        {
            // RootNodeTrans is null until Start runs.
            rootNodeTrans = new GameObject("SpriteAnimation").transform;
            rootNodeTrans.parent = transform;
        }

        private void OnDestroy()
        {
            StopAllAnimations();
        }

        /// <summary>
        /// 驱动动画播放，动画的播放大部分时间都依靠这里
        /// </summary>
        private void Update()
        {
            if (!m_mainCamera) return;
            // Iterates backwards so RemoveAt(i) doesn't skip the next entry.
            for (int i = m_animations.Count - 1; i >= 0; --i)
            {
                var sa = m_animations[i];

                var elapsed = sa.Elapsed + Time.deltaTime;
                // Time short of FrameTime is accumulated; once FrameTime is reached, the leftover
                // is dropped rather than carried, so each frame lasts at least FrameTime.
                if (elapsed < sa.FrameTime)
                {
                    sa.Elapsed = elapsed;
                    continue;
                }

                sa.Elapsed = 0;

                int index = sa.Index;
                int frames = sa.Frames;
                SpriteRenderer renderer = sa.Renderer;
                SpriteAnimationPool pool = sa.Pool;

                // Index runs from 1 to Frames, and passing Frames ends one pass. Example: with
                // Loop 2 and Frames 4, Count goes from 0 to 1 to 2 over the first two passes, and
                // after the third 2 < 2 fails, so Loop 2 plays three passes, Loop 0 one and Loop
                // -1 forever.
                if (index > frames)
                {
                    var loop = sa.Loop;
                    var count = sa.Count;
                    if (loop == -1 || count < loop)
                    {
                        index = 1;
                        count++;
                        sa.Count = count;
                    }
                    else
                    {
                        pool.Recycle(sa);
                        m_animations.RemoveAt(i);
                        continue;
                    }
                }

                // The Vector3 position converts to Vector4 with w = 0.
                Vector4 pos = renderer.transform.position;

                // Off-screen animations skip the draw but keep advancing, so they stay in time
                // when they come into view.
                if (MatirxTool.IsPositionInView(m_mainCamera, pos))
                {
                    pool.PlayAnimation(renderer, sa.Name, index);
                }

                sa.Index = ++index;
            }
        }

        /// <summary>
        /// 播放帧动画
        /// </summary>
        /// <param name="altas"></param>
        /// <param name="anim"></param>
        /// <param name="loop">循环次数, -1表示无限循环</param>
        /// <returns></returns>
        public SpriteAnimation PlayAnimation(string altas, string anim, int loop, Vector3 pos)
        {
            if (m_mainCamera == null)
            {
                m_mainCamera = Camera.main;
            }

            int frames;
            // Pools are looked up per atlas.
            var pool = SpriteAnimationPool.GetSpriteAnimationPool(altas, this, 0);
            var sa = pool.Spawn(anim, pos, loop, out frames); //这里frames在外部没有改了，其实返回值只有个null判定，里面的renderer直接用
            // When Spawn returns null, nothing is tracked and the caller gets null.
            if (sa == null) return null;

            var renderer = sa.Renderer;
            // Facing is set once here; Update doesn't change it.
            renderer.transform.forward = m_mainCamera.transform.forward;
            m_animations.Add(sa);
            // Shows frame 1 at once instead of waiting for the first FrameTime tick.
            pool.PlayAnimation(renderer, anim, 1);
            return sa;
        }

        /// <summary>
        /// 停止某个帧动画
        /// </summary>
        /// <param name="sa"></param>
        public void StopAnimation(SpriteAnimation sa)
        {
            // Recycles only if the animation was still tracked, so stopping one twice, or one that
            // already finished, does nothing.
            if (m_animations.Remove(sa))
            {
                sa.Pool.Recycle(sa);
            }
        }

        /// <summary>
        /// 停止所有帧动画
        /// </summary>
        public void StopAllAnimations()
        {
            for (int i = 0, iMax = m_animations.Count; i < iMax; ++i)
            {
                // Renderer GameObjects are destroyed rather than recycled, and then every pool is
                // destroyed as well.
                Destroy(m_animations[i].Renderer.gameObject);
            }

            m_animations.Clear();
            SpriteAnimationPool.DestroyAllPools();
        }
    }
}
