// Stand-in for FairyGUI's controls (GButton, GTextField, GLoader, GList, GProgressBar, ...): the values the code sets and reads.
using System.Collections.Generic;
using UnityEngine;

namespace FairyGUI
{
    public delegate void ListItemRenderer(int index, GObject item);

    /// <summary>A button; its title and icon go to its "title" and "icon" children when the package gives them.</summary>
    public class GButton : GComponent
    {
        string _title;
        string _icon;

        public string title
        {
            get { return _title; }
            set
            {
                _title = value;
                var child = GetChild("title");
                if (child != null)
                    child.text = value;
            }
        }

        public override string text { get { return title; } set { title = value; } }

        public override string icon
        {
            get { return _icon; }
            set
            {
                _icon = value;
                var child = GetChild("icon");
                if (child != null)
                    child.icon = value;
            }
        }
    }

    public class GTextField : GObject
    {
        public Color color = Color.black;
    }

    /// <summary>Shows the item at url; a ui:// url names a package item, any other url is loaded by LoadExternal (art stays blank).</summary>
    public class GLoader : GObject
    {
        string _url;

        public float fillAmount = 1;
        public NTexture texture;

        public string url
        {
            get { return _url; }
            set
            {
                if (_url == value)
                    return;
                _url = value;
                if (!string.IsNullOrEmpty(value) && !value.StartsWith(UIPackage.URL_PREFIX))
                    LoadExternal();
            }
        }

        public override string icon { get { return url; } set { url = value; } }

        protected virtual void LoadExternal()
        {
        }

        protected void onExternalLoadSuccess(NTexture texture)
        {
            this.texture = texture;
        }
    }

    /// <summary>
    /// A list of items made from defaultItem. Setting numItems makes or removes items and calls itemRenderer for each;
    /// a virtual list is kept as a plain one (nothing is laid out or scrolled here).
    /// </summary>
    public class GList : GComponent
    {
        readonly Stack<GObject> _pool = new Stack<GObject>();

        public string defaultItem;
        public ListItemRenderer itemRenderer;

        public GObject AddItemFromPool()
        {
            return AddChild(GetFromPool());
        }

        GObject GetFromPool()
        {
            while (_pool.Count > 0)
            {
                var obj = _pool.Pop();
                if (!obj.isDisposed)
                    return obj;
            }
            return UIPackage.CreateObjectFromURL(defaultItem) ?? new GComponent();
        }

        public void RemoveChildrenToPool()
        {
            while (numChildren > 0)
                _pool.Push(RemoveChildAt(numChildren - 1, false));
        }

        public int numItems
        {
            get { return numChildren; }
            set
            {
                while (numChildren > value)
                    _pool.Push(RemoveChildAt(numChildren - 1, false));
                while (numChildren < value)
                    AddItemFromPool();
                if (itemRenderer != null)
                    for (int i = 0; i < value; i++)
                        itemRenderer(i, GetChildAt(i));
            }
        }

        public void SetVirtual()
        {
        }

        public void ResizeToFit(int itemCount)
        {
        }

        public void ScrollToView(int index)
        {
        }
    }

    public class GProgressBar : GComponent
    {
        public double max = 100;
        public double value;
    }

    public class GSlider : GComponent
    {
    }

    public class GGroup : GObject
    {
    }

    /// <summary>A graph; SetNativeObject puts a display object (a GoWrapper) in its place.</summary>
    public class GGraph : GObject
    {
        public void SetNativeObject(DisplayObject obj)
        {
            var old = displayObject;
            var container = old.parent;
            if (container != null)
            {
                int index = 0;
                while (container.GetChildAt(index) != old)
                    index++;
                container.RemoveChild(old);
                container.AddChildAt(obj, index);
            }
            displayObject = obj;
        }
    }
}
