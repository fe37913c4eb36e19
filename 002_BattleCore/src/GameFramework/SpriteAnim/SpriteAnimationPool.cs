/*
 * Keeps one sprite-frame pool per atlas name and hands out reusable SpriteAnimation objects for
 * it. GetSpriteAnimationPool creates a pool on first request. The constructor puts a new
 * GameObject under the manager's root and starts loading the atlas sprites, and the load callback
 * indexes them by animation name and frame number. Spawn takes a pooled animation or builds a new
 * renderer object, PlayAnimation sets a frame on a renderer, and Recycle returns animations to the
 * free list.
 */
namespace GameFramework.SpriteAnim{
    using ElsaNo;
    using System;
    using System.Collections.Generic;
    using UnityEngine;


    public class SpriteAnimationPool
    {
        /// <summary>
        /// Shared across callers: one pool per atlas string, added by GetSpriteAnimationPool and
        /// emptied only by DestroyAllPools.
        /// </summary>
        private static Dictionary<string, SpriteAnimationPool> m_map = new Dictionary<string, SpriteAnimationPool>();

        public Dictionary<string, Dictionary<int, Sprite>> m_nameHash;
        private List<SpriteAnimation> m_list;
        private SpriteAnimationManager m_manager;
        private Transform m_parent;
        private int m_capacity;
        /// <summary>
        /// Holds the highest frame index seen per animation, not a count: frames 0..7 give 7 and
        /// frames 1..8 give 8; Spawn returns this value as frames.
        /// </summary>
        private Dictionary<string, int> m_frames; // a number of frames of animations in the altas.
        private string m_altas;

        private SpriteAnimationPool(string altas, SpriteAnimationManager manager, int capacity)
        {
            m_altas = altas;
            m_list = new List<SpriteAnimation>(capacity);
            m_manager = manager;
            m_parent = new GameObject(altas).transform;
            m_parent.parent = m_manager.RootNodeTrans;
            m_parent.localPosition = Vector3.zero;
            m_capacity = capacity;
            string path = "FrameAnimation/" + altas;
            // m_nameHash and m_frames stay null until this callback runs, and nothing loads
            // without a ResMgr instance, so Spawn and PlayAnimation need the load to have
            // finished.
            if(MonoBehaviourSingleton<ResMgr>.Instance != null) ResFunc.ReadSprites(this, path, sprites => { OnSpritesLoadFinished(sprites); });
        }

        private void OnSpritesLoadFinished(Sprite[] sp)
        {
            if (sp == null) throw new NullReferenceException("Cannot find altas!");
            m_frames   = new Dictionary<string, int>(sp.Length / 10);
            m_nameHash = new Dictionary<string, Dictionary<int, Sprite>>(sp.Length / 10);
            for (int i = 0, cnt = sp.Length; i < cnt; ++i)
            {
                string name    = sp[i].name;
                // Names are split at the last dash: "walk-3" gives "walk" and 3, "hit-a-12" gives
                // "hit-a" and 12. A name with no dash makes Substring throw.
                int last       = name.LastIndexOf('-');
                string animName = name.Substring(0, last);
                string index   = name.Substring(last + 1);
                int iout;
                // A suffix that is not an integer is logged here and then makes int.Parse below
                // throw FormatException.
                if(!int.TryParse(index,out iout))
                    Debug.Log(index);
                int ind        = int.Parse(index);
                Dictionary<int, Sprite> spDict = null;
                if (!m_nameHash.TryGetValue(animName, out spDict))
                {
                    spDict = new Dictionary<int, Sprite>(16);
                    m_nameHash.Add(animName, spDict);
                }
                // A repeated animation name and frame number makes Add throw ArgumentException.
                spDict.Add(ind, sp[i]);

                int frame;
                if (!m_frames.TryGetValue(animName, out frame))
                {
                    m_frames.Add(animName, ind);
                }
                else
                {
                    if (ind > frame)
                        m_frames[animName] = ind;
                }

            }
        }

        ~SpriteAnimationPool()
        {
            m_list.Clear();
            m_list = null;
            m_manager = null;
            m_parent = null;
            m_frames.Clear();
            m_frames = null;
            m_nameHash.Clear();
            m_nameHash = null;
        }

        //每个类型的美术资源都放到一个动画池中
        //每当播放动画时，统一由动画池创建管理动画
        public static SpriteAnimationPool GetSpriteAnimationPool(string altas, SpriteAnimationManager manager, int capacity = 0)
        {
            SpriteAnimationPool spa = null;
            // Only the first call for an atlas uses manager and capacity; later calls return the
            // existing pool whatever they pass.
            if (m_map.TryGetValue(altas, out spa))
            {
                return spa;
            }
            spa = new SpriteAnimationPool(altas, manager, capacity);
            m_map.Add(altas, spa);
            return spa;
        }

        public static void DestroyAllPools()
        {
            var etor = m_map.GetEnumerator();
            while (etor.MoveNext())
            {
                UnityEngine.Object.DestroyObject(etor.Current.Value.m_parent.gameObject);
            }
            m_map.Clear();

        }

        public bool PlayAnimation(SpriteRenderer sr,string anim,int idx)
        {
            // Throws KeyNotFoundException for an unknown animation or frame index; otherwise
            // returns true.
            var sp = m_nameHash[anim][idx];
            sr.sprite = sp;
            return true;
        }

        // 获取一个空闲动画播放接口
        public SpriteAnimation Spawn(string anim, Vector3 pos, int loop, out int frames)
        {
            // 没有找该动画
            if(!m_frames.TryGetValue(anim,out frames))
            {
                return null;
            }

            SpriteAnimation sa = null;
            SpriteRenderer sr = null;
            // Reuse is last-in, first-out; a reused animation gets its renderer enabled again and
            // is reset to the new animation.
            if (m_list.Count > 0)
            {
                int last = m_list.Count - 1;
                sa = m_list[last];
                m_list.RemoveAt(last);
                sr = sa.Renderer;
                sr.enabled = true;
                sa.Reset(sr, m_altas, anim, loop, this, frames);
            }
            else
            {
                GameObject go = new GameObject(anim);
                go.transform.parent = m_parent;
                go.transform.localPosition = Vector3.zero;
                sr = go.AddComponent<SpriteRenderer>();
                sa = new SpriteAnimation(sr, m_altas, anim, loop, this, frames);
            }
            sr.transform.localPosition = pos;
            return sa;
        }

        //回收一个动画接口
        public void Recycle(SpriteAnimation sa)
        {
            SpriteRenderer sr = sa.Renderer;
            // A capacity of 0 means no limit; once the free list holds capacity entries, the
            // animation's GameObject is destroyed instead of kept.
            if (m_capacity > 0 && m_list.Count >= m_capacity)
            {
                GameObject.Destroy(sr.gameObject);
            }
            else
            {
                sr.enabled = false;
                sr.sprite = null;
                m_list.Add(sa);
            }
        }

    }
}
