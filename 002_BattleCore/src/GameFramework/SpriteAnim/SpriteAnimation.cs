using UnityEngine;

namespace GameFramework.SpriteAnim
{
    /// <summary>
    /// State of one pooled looping flipbook; Reset lets a pooled instance be reused without a new
    /// object.
    /// </summary>
    public class SpriteAnimation
    {
        /// <summary>
        /// 渲染器
        /// </summary>
        public SpriteRenderer Renderer { get; private set; }

        /// <summary>
        /// 对象池
        /// </summary>
        public SpriteAnimationPool Pool { get; private set; }

        /// <summary>
        /// 图集
        /// </summary>
        public string Altas { get; private set; }

        /// <summary>
        /// 当前动作名称
        /// </summary>
        public string Name;

        /// <summary>
        /// 循环次数，为-1时无限循环
        /// </summary>
        public int Loop;

        /// <summary>
        /// 已经循环次数
        /// </summary>
        public int Count;

        /// <summary>
        /// 已经播放时间
        /// </summary>
        public float Elapsed;

        /// <summary>
        /// 当前动作的帧数
        /// </summary>
        public int Frames;

        /// <summary>
        /// 当前索引
        /// </summary>
        public int Index;

        /// <summary>
        /// 每帧时间
        /// </summary>
        public float FrameTime = 0.05f;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="renderer"></param>
        /// <param name="altas"></param>
        /// <param name="name"></param>
        /// <param name="loop"></param>
        /// <param name="pool"></param>
        /// <param name="frames"></param>
        public SpriteAnimation(SpriteRenderer renderer, string altas, string name, int loop, SpriteAnimationPool pool, int frames)
        {
            Reset(renderer, altas, name, loop, pool, frames);
        }

        /// <summary>
        /// 重置
        /// </summary>
        /// <param name="renderer"></param>
        /// <param name="altas"></param>
        /// <param name="name"></param>
        /// <param name="loop"></param>
        /// <param name="pool"></param>
        /// <param name="frames"></param>
        public void Reset(SpriteRenderer renderer, string altas, string name, int loop, SpriteAnimationPool pool, int frames)
        {
            Renderer = renderer;
            Altas = altas;
            Name = name;
            Loop = loop;
            Count = 0;
            Pool = pool;
            Elapsed = 0;
            Frames = frames;
            // Frame indices are 1-based, from 1 to Frames.
            Index = 1;
        }
    }
}
