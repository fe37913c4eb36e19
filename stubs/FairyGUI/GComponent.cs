// Stand-in for FairyGUI.GComponent: a node holding children, controllers and transitions.
using System.Collections.Generic;
using FairyGUI.Utils;

namespace FairyGUI
{
    public class GComponent : GObject
    {
        internal readonly List<GObject> _children = new List<GObject>();
        internal readonly List<Controller> _controllers = new List<Controller>();
        internal readonly List<Transition> _transitions = new List<Transition>();

        protected override void CreateDisplayObject()
        {
            displayObject = new Container();
        }

        public Container container { get { return (Container)displayObject; } }
        public int numChildren { get { return _children.Count; } }

        public GObject AddChild(GObject child)
        {
            return AddChildAt(child, _children.Count);
        }

        internal GObject AddChildAt(GObject child, int index)
        {
            if (child._parent == this)
                _children.Remove(child);
            else if (child._parent != null)
                child._parent.RemoveChild(child);
            // An index past the end is clamped to the end here, whereas FairyGUI throws on an
            // invalid child index; a negative index still throws, from List.Insert.
            if (index > _children.Count)
                index = _children.Count;
            _children.Insert(index, child);
            child._parent = this;
            container.AddChildAt(child.displayObject, index);
            return child;
        }

        public GObject RemoveChild(GObject child)
        {
            return RemoveChild(child, false);
        }

        public GObject RemoveChild(GObject child, bool dispose)
        {
            int index = _children.IndexOf(child);
            if (index >= 0)
                RemoveChildAt(index, dispose);
            return child;
        }

        internal GObject RemoveChildAt(int index, bool dispose)
        {
            var child = _children[index];
            _children.RemoveAt(index);
            child._parent = null;
            container.RemoveChild(child.displayObject);
            if (dispose)
                child.Dispose();
            return child;
        }

        public GObject GetChildAt(int index)
        {
            return _children[index];
        }

        /// <summary>The first direct child with that name, or null.</summary>
        public GObject GetChild(string name)
        {
            foreach (var child in _children)
                if (child.name == name)
                    return child;
            return null;
        }

        public Controller GetController(string name)
        {
            foreach (var c in _controllers)
                if (c.name == name)
                    return c;
            return null;
        }

        public Transition GetTransition(string name)
        {
            foreach (var t in _transitions)
                if (t.name == name)
                    return t;
            return null;
        }

        /// <summary>Called once the component and its children have been built from the package description.</summary>
        public virtual void ConstructFromXML(XML xml)
        {
        }

        public override void Dispose()
        {
            if (isDisposed)
                return;
            foreach (var t in _transitions)
                t.Stop();
            for (int i = _children.Count - 1; i >= 0; i--)
                _children[i].Dispose();
            base.Dispose();
        }
    }
}
