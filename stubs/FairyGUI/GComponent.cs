// Stand-in for FairyGUI (containers): GComponent with children and controllers, GButton, GLabel, GProgressBar,
// and GList with layout, item pools, a scroll pane and virtual (recycled, rendered) items.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FairyGUI
{
    public delegate void ListItemRenderer(int index, GObject item);

    public class Controller
    {
        public string name;
        internal string[] pages;
        int _selectedIndex;

        public Controller(string name, string[] pages)
        {
            this.name = name;
            this.pages = pages;
        }

        public string selectedPage { get { return pages[_selectedIndex]; } set { SetSelectedPage(value); } }

        public int selectedIndex
        {
            get { return _selectedIndex; }
            set
            {
                if (value < 0 || value >= pages.Length)
                    throw new ArgumentException("Invalid selected index");
                _selectedIndex = value;
            }
        }

        public void SetSelectedIndex(int value)
        {
            selectedIndex = value;
        }

        // An unknown page name selects page 0, as in FairyGUI.
        public void SetSelectedPage(string value)
        {
            selectedIndex = Math.Max(0, Array.IndexOf(pages, value));
        }
    }

    public class GComponent : GObject
    {
        internal readonly List<GObject> _children = new List<GObject>();
        internal readonly List<Controller> _controllers = new List<Controller>();
        public bool opaque;

        internal virtual Vector2 childOffset => Vector2.zero;
        internal GObject[] children { get { lock (sync) return _children.ToArray(); } }
        public int numChildren => _children.Count;

        public GObject AddChild(GObject child)
        {
            lock (sync)
            {
                child.RemoveFromParent();
                _children.Add(child);
                child._parent = this;
                OnChildrenChanged();
            }
            return child;
        }

        internal void RemoveChild(GObject child)
        {
            if (_children.Remove(child))
            {
                child._parent = null;
                OnChildrenChanged();
            }
        }

        // Children are only taken off, not disposed.
        public void RemoveChildren()
        {
            lock (sync)
            {
                foreach (var c in _children)
                    c._parent = null;
                _children.Clear();
                OnChildrenChanged();
            }
        }

        internal virtual void OnChildrenChanged()
        {
        }

        public GObject GetChild(string childName)
        {
            lock (sync)
                return _children.Find(c => c.name == childName);
        }

        public GObject GetChildAt(int index)
        {
            lock (sync)
                return _children[index];
        }

        public Controller GetController(string controllerName)
        {
            return _controllers.Find(c => c.name == controllerName);
        }

        public Controller GetControllerAt(int index)
        {
            return _controllers[index];
        }

        public override void Dispose()
        {
            foreach (var c in children)
                c.Dispose();
            base.Dispose();
        }
    }

    // A button's title and icon live in its `title` and `icon` children.
    public class GButton : GComponent
    {
        /// <summary>
        /// A plain field here: setting it switches no page of the button's controller, unlike
        /// FairyGUI, where selected drives the button's look.
        /// </summary>
        public bool selected;

        /// <summary>
        /// Without a `title` text child or an `icon` loader child, a set value is dropped and the
        /// getter gives null, here and in GLabel, unlike FairyGUI, which keeps both values in the
        /// button or label itself.
        /// </summary>
        public string title { get { return GetChild("title")?.text; } set { var t = GetChild("title"); if (t != null) t.text = value; } }
        public override string text { get { return title; } set { title = value; } }
        public string icon { get { return GetChild("icon")?.asLoader?.url; } set { var l = GetChild("icon")?.asLoader; if (l != null) l.url = value; } }
    }

    public class GLabel : GComponent
    {
        public string title { get { return GetChild("title")?.text; } set { var t = GetChild("title"); if (t != null) t.text = value; } }
        public override string text { get { return title; } set { title = value; } }
        public string icon { get { return GetChild("icon")?.asLoader?.url; } set { var l = GetChild("icon")?.asLoader; if (l != null) l.url = value; } }
    }

    public class GProgressBar : GComponent
    {
        public double value;
        public double max = 100;

        public GTweener TweenValue(double endValue, float duration)
        {
            // Here value itself moves frame by frame and an earlier value tween keeps running;
            // FairyGUI kills a running value tween and sets value to the end at once, moving only
            // the display.
            return GTween.To(this, value, 0, endValue, 0, duration, (a, b) => value = a);
        }
    }

    public class ScrollPane
    {
        readonly GList _owner;
        float _posX, _posY;

        internal ScrollPane(GList owner)
        {
            _owner = owner;
        }

        public float viewWidth => _owner.width;
        public float viewHeight => _owner.height;
        public float contentWidth => _owner.ContentSize(true);
        public float contentHeight => _owner.ContentSize(false);
        public float posX { get { return _posX; } set { _posX = Mathf.Clamp(value, 0, Math.Max(0, contentWidth - viewWidth)); _owner.OnScroll(); } }
        public float posY { get { return _posY; } set { _posY = Mathf.Clamp(value, 0, Math.Max(0, contentHeight - viewHeight)); _owner.OnScroll(); } }
    }

    // Items are laid out in a column (layout "column") or a row ("row"), lineGap apart.
    public class GList : GComponent
    {
        public string defaultItem;
        internal bool horizontal;
        public float lineGap;
        public ListItemRenderer itemRenderer;
        public readonly ScrollPane scrollPane;
        readonly Dictionary<string, Stack<GObject>> _pool = new Dictionary<string, Stack<GObject>>();
        bool _virtual, _layingOut;
        int _numItems;
        float _itemSize = 1;

        public GList()
        {
            scrollPane = new ScrollPane(this);
        }

        internal override Vector2 childOffset => new Vector2(-scrollPane.posX, -scrollPane.posY);

        public GObject GetFromPool(string url)
        {
            lock (sync)
            {
                url = url ?? defaultItem;
                return _pool.TryGetValue(url, out var s) && s.Count > 0 ? s.Pop() : UIPackage.CreateObjectFromURL(url);
            }
        }

        void ReturnToPool(GObject obj)
        {
            var key = obj.resourceURL ?? "";
            if (!_pool.TryGetValue(key, out var s))
                _pool[key] = s = new Stack<GObject>();
            s.Push(obj);
        }

        public GObject AddItemFromPool(string url = null)
        {
            return AddChild(GetFromPool(url));
        }

        public void RemoveChildrenToPool()
        {
            lock (sync)
            {
                foreach (var c in children)
                {
                    RemoveChild(c);
                    ReturnToPool(c);
                }
            }
        }

        // A virtual list keeps only the items its view shows and renders them again whenever they show other indexes.
        public void SetVirtual()
        {
            _virtual = true;
        }

        public int numItems
        {
            get { return _virtual ? _numItems : _children.Count; }
            set
            {
                lock (sync)
                {
                    _numItems = value;
                    if (_virtual)
                    {
                        OnScroll();
                        return;
                    }
                    while (_children.Count > value)
                    {
                        var c = _children[_children.Count - 1];
                        RemoveChild(c);
                        ReturnToPool(c);
                    }
                    while (_children.Count < value)
                        AddItemFromPool();
                    for (int i = 0; i < value; i++)
                        itemRenderer?.Invoke(i, _children[i]);
                }
            }
        }

        internal float ContentSize(bool alongX)
        {
            if (alongX != horizontal)
                return alongX ? width : height;
            if (_virtual)
                return _numItems * _itemSize;
            float size = 0;
            foreach (var c in children)
                size = Math.Max(size, horizontal ? c.x + c.width : c.y + c.height);
            return size;
        }

        internal override void OnChildrenChanged()
        {
            if (_virtual || _layingOut)
                return;
            float pos = 0;
            foreach (var c in _children)
            {
                if (horizontal)
                    c._x = pos;
                else
                    c._y = pos;
                // A row is spaced by lineGap as well, where FairyGUI spaces a single row by
                // columnGap.
                pos += (horizontal ? c.width : c.height) + lineGap;
            }
        }

        internal void OnScroll()
        {
            if (!_virtual)
                return;
            lock (sync)
            {
                _layingOut = true;
                if (_children.Count == 0 && _numItems > 0)
                    AddItemFromPool();
                if (_children.Count > 0)
                    _itemSize = Math.Max(1, (horizontal ? _children[0].width : _children[0].height) + lineGap);
                float pos = horizontal ? scrollPane.posX : scrollPane.posY, view = horizontal ? width : height;
                int first = Math.Max(0, Math.Min(_numItems - 1, (int)(pos / _itemSize)));
                int count = Math.Max(0, Math.Min(_numItems - first, (int)Math.Ceiling(view / _itemSize) + 1));
                while (_children.Count > count)
                {
                    var c = _children[_children.Count - 1];
                    RemoveChild(c);
                    ReturnToPool(c);
                }
                while (_children.Count < count)
                    AddItemFromPool();
                for (int i = 0; i < count; i++)
                {
                    var c = _children[i];
                    if (horizontal)
                        c._x = (first + i) * _itemSize;
                    else
                        c._y = (first + i) * _itemSize;
                    // Every shown item is rendered on each call, even if its index is unchanged;
                    // FairyGUI renders only items that now show another index, unless forced.
                    itemRenderer?.Invoke(first + i, c);
                }
                _layingOut = false;
            }
        }

        // Scrolls so that the item is in view (at the start of the view when setFirst).
        public void ScrollToView(int index, bool ani = false, bool setFirst = false)
        {
            float start, size;
            if (_virtual)
            {
                start = index * _itemSize;
                size = _itemSize;
            }
            else
            {
                var c = GetChildAt(index);
                start = horizontal ? c.x : c.y;
                size = horizontal ? c.width : c.height;
            }
            // ani is ignored: the position jumps at once, where FairyGUI animates the scroll.
            float pos = horizontal ? scrollPane.posX : scrollPane.posY, view = horizontal ? width : height;
            if (setFirst || start < pos)
                pos = start;
            else if (start + size > pos + view)
                pos = start + size - view;
            if (horizontal)
                scrollPane.posX = pos;
            else
                scrollPane.posY = pos;
        }
    }
}
