// Stand-in for FairyGUI.GObject: a node of the UI tree with its name, place, size, visibility and events.
using System;
using UnityEngine;

namespace FairyGUI
{
    public class GObject
    {
        public string name = string.Empty;
        internal PackageItem packageItem;

        float _x, _y, _z;
        float _width, _height;
        float _scaleX = 1, _scaleY = 1;
        bool _visible = true;
        bool _touchable = true;
        GGroup _group;
        IFilter _filter;
        EventListener _onClick;
        internal GComponent _parent;
        internal UIPanel _panel;
        internal Controller _displayController;
        internal string[] _displayPages;

        public GObject()
        {
            CreateDisplayObject();
        }

        protected virtual void CreateDisplayObject()
        {
            displayObject = new DisplayObject();
        }

        public DisplayObject displayObject { get; protected set; }
        public GComponent parent { get { return _parent; } }
        internal bool isDisposed { get; private set; }

        public EventListener onClick { get { return _onClick ?? (_onClick = new EventListener(this, "onClick")); } }

        public float x { get { return _x; } set { SetPosition(value, _y, _z); } }
        public float y { get { return _y; } set { SetPosition(_x, value, _z); } }

        public void SetXY(float xv, float yv) { SetPosition(xv, yv, _z); }

        /// <summary>
        /// Only stores the three values, unlike FairyGUI, which also moves the display object and
        /// raises its position-changed event.
        /// </summary>
        public virtual void SetPosition(float xv, float yv, float zv)
        {
            _x = xv;
            _y = yv;
            _z = zv;
        }

        public float width { get { return _width; } set { SetSize(value, _height); } }
        public float height { get { return _height; } set { SetSize(_width, value); } }

        /// <summary>
        /// Only stores the size, with no min/max clamping and no resize of the display object,
        /// unlike FairyGUI.
        /// </summary>
        public virtual void SetSize(float wv, float hv)
        {
            _width = wv;
            _height = hv;
        }

        public Vector2 scale { get { return new Vector2(_scaleX, _scaleY); } set { SetScale(value.x, value.y); } }

        /// <summary>
        /// Only stores the scale, unlike FairyGUI, which also scales the display object.
        /// </summary>
        public void SetScale(float wv, float hv)
        {
            _scaleX = wv;
            _scaleY = hv;
        }

        /// <summary>
        /// A plain stored value here, unlike FairyGUI, which passes the rotation on to the display
        /// object.
        /// </summary>
        public float rotation { get; set; }

        /// <summary>The visible flag that the code sets; a controller page or a hidden group may still hide the object.</summary>
        public bool visible { get { return _visible; } set { _visible = value; } }

        /// <summary>
        /// touchable and filter are only stored here, unlike FairyGUI, which applies them to the
        /// display object.
        /// </summary>
        public bool touchable { get { return _touchable; } set { _touchable = value; } }
        public GGroup group { get { return _group; } set { _group = value; } }
        public IFilter filter { get { return _filter; } set { _filter = value; } }

        internal bool internalVisible
        {
            get
            {
                if (!_visible)
                    return false;
                if (_group != null && !_group.internalVisible)
                    return false;
                if (_displayController != null && Array.IndexOf(_displayPages, _displayController.selectedPage) < 0)
                    return false;
                return true;
            }
        }

        /// <summary>True when the object and all its ancestors up to GRoot, or up to the root of an active UIPanel, are shown (flag, group and controller page).</summary>
        public bool onStage
        {
            get
            {
                GObject obj = this;
                while (obj != null)
                {
                    if (obj.isDisposed || !obj.internalVisible)
                        return false;
                    if (obj == GRoot._inst || (obj._panel != null && obj._panel.isActiveAndEnabled))
                        return true;
                    obj = obj._parent;
                }
                return false;
            }
        }

        public virtual string text { get; set; }
        public virtual string icon { get; set; }

        public GComponent asCom { get { return this as GComponent; } }
        public GButton asButton { get { return this as GButton; } }
        public GTextField asTextField { get { return this as GTextField; } }
        public GLoader asLoader { get { return this as GLoader; } }
        public GList asList { get { return this as GList; } }
        public GGroup asGroup { get { return this as GGroup; } }
        public GProgressBar asProgress { get { return this as GProgressBar; } }

        public void Center()
        {
            var r = _parent != null ? (GObject)_parent : GRoot.inst;
            SetXY((int)((r.width - _width) / 2), (int)((r.height - _height) / 2));
        }

        public void MakeFullScreen()
        {
            SetSize(GRoot.inst.width, GRoot.inst.height);
        }

        /// <summary>Layout only: kept as a no-op, since nothing here lays out or draws.</summary>
        public void AddRelation(GObject target, RelationType relationType)
        {
        }

        /// <summary>Converts a point of this object to screen space, top left origin (position and scale of every ancestor, GRoot's too).</summary>
        public Vector2 LocalToGlobal(Vector2 pt)
        {
            GObject obj = this;
            while (obj != null)
            {
                pt.x = pt.x * obj._scaleX + obj._x;
                pt.y = pt.y * obj._scaleY + obj._y;
                obj = obj._parent;
            }
            return pt;
        }

        public Vector2 GlobalToLocal(Vector2 pt)
        {
            var origin = LocalToGlobal(Vector2.zero);
            var unit = LocalToGlobal(Vector2.one) - origin;
            return new Vector2(unit.x == 0 ? 0 : (pt.x - origin.x) / unit.x, unit.y == 0 ? 0 : (pt.y - origin.y) / unit.y);
        }

        /// <summary>Projects a world point through the main camera to the screen, then into this object's space.</summary>
        public Vector2 WorldToLocal(Vector3 pt)
        {
            var cam = Camera.main;
            Vector3 screen = cam != null ? cam.WorldToScreenPoint(pt) : pt;
            return GlobalToLocal(new Vector2(screen.x, Screen.height - screen.y));
        }

        public virtual void Dispose()
        {
            if (isDisposed)
                return;
            isDisposed = true;
            if (_parent != null)
                _parent.RemoveChild(this);
            displayObject.Dispose();
        }
    }
}
