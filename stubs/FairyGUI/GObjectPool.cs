// Stand-in for FairyGUI.GObjectPool: keeps returned objects by item URL and hands them out again before making new ones.
using System.Collections.Generic;
using UnityEngine;

namespace FairyGUI
{
    public class GObjectPool
    {
        readonly Dictionary<string, Queue<GObject>> _pool = new Dictionary<string, Queue<GObject>>();

        public GObjectPool(Transform manager)
        {
        }

        public GObject GetObject(string url)
        {
            if (_pool.TryGetValue(url, out var queue) && queue.Count > 0)
                return queue.Dequeue();
            return UIPackage.CreateObjectFromURL(url);
        }

        public void ReturnObject(GObject obj)
        {
            string url = obj.packageItem != null ? obj.packageItem.url : string.Empty;
            if (!_pool.TryGetValue(url, out var queue))
                _pool[url] = queue = new Queue<GObject>();
            queue.Enqueue(obj);
        }
    }
}
