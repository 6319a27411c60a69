// Stand-in for FairyGUI (the object model): GObject with position, size, scale, pivot, visibility, touchability,
// display gears, click events (capture, then bubbling until StopPropagation) and the Tween* helpers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FairyGUI
{
    public enum RelationType
    {
        Width,
        Height,
        Size
    }

    public class GObject
    {
        // One lock for every tree change, so the worker thread may build and show views (e.g. an alert).
        internal static readonly object sync = new object();

        public string name = "";
        public object data;
        public float rotation;
        public float pivotX, pivotY;
        public bool pivotAsAnchor;
        internal string resourceURL;
        internal GComponent _parent;
        internal float _x, _y, _width = 100, _height = 100, _scaleX = 1, _scaleY = 1, _alpha = 1;
        internal bool _visible = true, _touchable = true, _grayed, _disposed;
        internal Controller gearCtrl;
        internal int[] gearPages;
        EventListener _onClick, _onTouchBegin, _onTouchEnd;

        public GComponent parent => _parent;
        public virtual string text { get { return null; } set { } }
        public float x { get { return _x; } set { _x = value; } }
        public float y { get { return _y; } set { _y = value; } }
        public float width { get { return _width; } set { _width = value; } }
        public float height { get { return _height; } set { _height = value; } }
        public Vector3 position => new Vector3(_x, _y, 0);
        public Vector2 pivot => new Vector2(pivotX, pivotY);
        public bool visible { get { return _visible; } set { _visible = value; } }
        public bool touchable { get { return _touchable; } set { _touchable = value; } }
        public bool grayed { get { return _grayed; } set { _grayed = value; } }

        // As in FairyGUI: disabled = grayed and not touchable.
        public bool enabled
        {
            get { return !_grayed && _touchable; }
            set { _grayed = !value; _touchable = value; }
        }

        // Visible and shown by its display gear (the parent's controller on one of the gear's pages).
        internal bool shown => _visible && !_disposed && (gearCtrl == null || Array.IndexOf(gearPages, gearCtrl.selectedIndex) >= 0);

        public GComponent asCom => this as GComponent;
        public GButton asButton => this as GButton;
        public GLabel asLabel => this as GLabel;
        public GTextField asTextField => this as GTextField;
        public GRichTextField asRichTextField => this as GRichTextField;
        public GLoader asLoader => this as GLoader;
        public GList asList => this as GList;
        public GGraph asGraph => this as GGraph;
        public GImage asImage => this as GImage;
        public GProgressBar asProgress => this as GProgressBar;

        public EventListener onClick => _onClick ?? (_onClick = new EventListener(this));
        public EventListener onTouchBegin => _onTouchBegin ?? (_onTouchBegin = new EventListener(this));
        public EventListener onTouchEnd => _onTouchEnd ?? (_onTouchEnd = new EventListener(this));

        public void SetXY(float xv, float yv)
        {
            _x = xv;
            _y = yv;
        }

        /// <summary>
        /// zv is ignored and position.z is always 0 here, where FairyGUI keeps z.
        /// </summary>
        public void SetPosition(float xv, float yv, float zv)
        {
            SetXY(xv, yv);
        }

        public virtual void SetSize(float wv, float hv)
        {
            _width = wv;
            _height = hv;
        }

        public void SetScale(float sx, float sy)
        {
            _scaleX = sx;
            _scaleY = sy;
        }

        public void SetPivot(float px, float py, bool asAnchor = false)
        {
            pivotX = px;
            pivotY = py;
            pivotAsAnchor = asAnchor;
        }

        // The root never changes size here, so a relation has nothing to follow.
        public void AddRelation(GObject target, RelationType relationType)
        {
        }

        public void RemoveFromParent()
        {
            lock (sync)
                _parent?.RemoveChild(this);
        }

        public virtual void Dispose()
        {
            RemoveFromParent();
            _disposed = true;
            _onClick?.Clear();
            _onTouchBegin?.Clear();
            _onTouchEnd?.Clear();
        }

        // Local point to the parent's space: scaled about the pivot; a list's children shift by its scroll position.
        internal Vector2 ToParent(Vector2 p)
        {
            var pv = new Vector2(pivotX * _width, pivotY * _height);
            var o = new Vector2(_x, _y) - (pivotAsAnchor ? pv : Vector2.zero) + (_parent?.childOffset ?? Vector2.zero);
            return o + pv + new Vector2((p.x - pv.x) * _scaleX, (p.y - pv.y) * _scaleY);
        }

        public Vector2 LocalToGlobal(Vector2 pt)
        {
            for (var o = this; o != null; o = o._parent)
                pt = o.ToParent(pt);
            return pt;
        }

        public Vector2 GlobalToLocal(Vector2 pt)
        {
            if (_parent != null)
                pt = _parent.GlobalToLocal(pt);
            var pv = new Vector2(pivotX * _width, pivotY * _height);
            var o = ToParent(pv) - pv;
            return pv + new Vector2((pt.x - o.x - pv.x) / _scaleX, (pt.y - o.y - pv.y) / _scaleY);
        }

        internal EventListener Listener(string type)
        {
            return type == "onClick" ? _onClick : type == "onTouchBegin" ? _onTouchBegin : _onTouchEnd;
        }

        // FairyGUI's bubbling: capture callbacks from the root down to the target, then (unless stopped) the
        // normal callbacks from the target up, until one calls StopPropagation.
        internal static void Bubble(GObject target, string type)
        {
            var chain = new List<GObject>();
            for (var o = target; o != null; o = o._parent)
                chain.Add(o);
            var context = new EventContext();
            for (int i = chain.Count - 1; i >= 0; i--)
                chain[i].Listener(type)?.CallCapture(context);
            if (context._stopped)
                return;
            foreach (var o in chain)
            {
                o.Listener(type)?.Call(context);
                if (context._stopped)
                    break;
            }
        }

        public GTweener TweenMove(Vector2 endValue, float duration)
        {
            return GTween.To(this, _x, _y, endValue.x, endValue.y, duration, (a, b) => SetXY((float)a, (float)b));
        }

        public GTweener TweenMoveX(float endValue, float duration)
        {
            return GTween.To(this, _x, 0, endValue, 0, duration, (a, b) => _x = (float)a);
        }

        public GTweener TweenMoveY(float endValue, float duration)
        {
            return GTween.To(this, _y, 0, endValue, 0, duration, (a, b) => _y = (float)a);
        }

        public GTweener TweenScale(Vector2 endValue, float duration)
        {
            return GTween.To(this, _scaleX, _scaleY, endValue.x, endValue.y, duration, (a, b) => SetScale((float)a, (float)b));
        }

        public GTweener TweenFade(float endValue, float duration)
        {
            return GTween.To(this, _alpha, 0, endValue, 0, duration, (a, b) => _alpha = (float)a);
        }
    }

    public class EventContext
    {
        public object sender;
        internal bool _stopped;

        public void StopPropagation()
        {
            _stopped = true;
        }
    }

    public class EventListener
    {
        readonly GObject _owner;
        EventCallback0 _callback0;
        EventCallback1 _callback1, _capture;

        public EventListener(GObject owner)
        {
            _owner = owner;
        }

        // Add never adds the same callback twice (FairyGUI removes it first).
        public void Add(EventCallback0 callback)
        {
            _callback0 -= callback;
            _callback0 += callback;
        }

        public void Add(EventCallback1 callback)
        {
            _callback1 -= callback;
            _callback1 += callback;
        }

        public void AddCapture(EventCallback1 callback)
        {
            _capture -= callback;
            _capture += callback;
        }

        public void Set(EventCallback0 callback)
        {
            Clear();
            Add(callback);
        }

        public void Set(EventCallback1 callback)
        {
            Clear();
            Add(callback);
        }

        public void Clear()
        {
            _callback0 = null;
            _callback1 = null;
            _capture = null;
        }

        // The sender is the object that owns the listener; EventCallback1 callbacks run before EventCallback0 ones.
        internal void Call(EventContext context)
        {
            context.sender = _owner;
            _callback1?.Invoke(context);
            _callback0?.Invoke();
        }

        internal void CallCapture(EventContext context)
        {
            context.sender = _owner;
            _capture?.Invoke(context);
        }
    }
}
