// Stand-in for FairyGUI's display list (DisplayObject, Container, GoWrapper): holders, each with a GameObject made on first use.
using System.Collections.Generic;
using UnityEngine;

namespace FairyGUI
{
    public class DisplayObject
    {
        GameObject _gameObject;

        internal Container parent { get; set; }

        public GameObject gameObject
        {
            get
            {
                if (_gameObject == null)
                {
                    // The UI lives on the stage, across scene loads, until it is disposed.
                    _gameObject = new GameObject(GetType().Name);
                    Object.DontDestroyOnLoad(_gameObject);
                }
                return _gameObject;
            }
        }

        public Transform cachedTransform { get { return gameObject.transform; } }

        public virtual void Dispose()
        {
            if (parent != null)
                parent.RemoveChild(this);
            if (_gameObject != null)
                Object.Destroy(_gameObject);
            _gameObject = null;
        }
    }

    public class Container : DisplayObject
    {
        readonly List<DisplayObject> _children = new List<DisplayObject>();

        public RenderMode renderMode;
        public bool fairyBatching;

        public int numChildren { get { return _children.Count; } }

        public DisplayObject GetChildAt(int index) { return _children[index]; }

        public DisplayObject AddChild(DisplayObject child)
        {
            return AddChildAt(child, _children.Count);
        }

        internal DisplayObject AddChildAt(DisplayObject child, int index)
        {
            if (child.parent != null)
                child.parent.RemoveChild(child);
            // An index past the end is clamped to the end here, whereas FairyGUI throws on an
            // invalid child index.
            if (index > _children.Count)
                index = _children.Count;
            _children.Insert(index, child);
            child.parent = this;
            return child;
        }

        internal DisplayObject RemoveChild(DisplayObject child)
        {
            if (_children.Remove(child))
                child.parent = null;
            return child;
        }
    }

    public class GoWrapper : DisplayObject
    {
        public GoWrapper() { }
        public GoWrapper(GameObject go) { wrapTarget = go; }

        public GameObject wrapTarget { get; set; }
    }
}
