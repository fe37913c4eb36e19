/*
 * Keeps a shared static list of reusable ResLoadQueue objects. Get takes the front entry and
 * refills the list when it is empty, Recover clears a queue and appends it, and Release trims the
 * list back to DEF_SIZE.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ElsaNo
{
    /// <summary>
    /// 加载队列得缓存池
    /// </summary>
    public class ResLoadQueuePool
    {
        private const int DEF_SIZE = 5;
        private static List<ResLoadQueue> queues = new List<ResLoadQueue>();

        public static void Fill()
        {
            if (queues.Count >= DEF_SIZE)
            {
                return;
            }
            // Called from Get when the list is empty, this adds DEF_SIZE (5) new queues.
            for (int i = 0; i < DEF_SIZE; i++)
            {
                queues.Add(new ResLoadQueue());
            }
        }

        public static ResLoadQueue Get()
        {
            if (queues.Count <= 0)
            {
                Fill();
            }

            ResLoadQueue ret = queues[0];
            // The caller owns the queue it removes here until the queue is passed to Recover.
            queues.RemoveAt(0);
            return ret;
        }

        public static void Recover(ResLoadQueue target)
        {
            if (null == target)
            {
                return;
            }
            // Clear drops jobs and callbacks and bumps runVersion, so loads still in flight from
            // the previous use cannot move the recycled queue forward.
            target.Clear();
            queues.Add(target);
        }

        public static void Release()
        {
            if (queues.Count <= DEF_SIZE)
            {
                return;
            }
            // For example, 8 pooled queues become 5, and the extras are simply removed from the
            // list.
            queues.RemoveRange(DEF_SIZE, queues.Count - DEF_SIZE);
        }
    }
}
