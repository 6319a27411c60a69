// Stand-in for FairyGUI (the screen, for the host and tests): prints the visible tree of GRoot, finds objects by
// their path of names, and touches them as a finger would (hit-testing the visible UI).
using System;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

namespace FairyGUI
{
    public static class UITree
    {
        // One line per visible object on screen (inside the root and inside any list's view), indented by depth:
        // type, name, #index in a list, "text or title", url= / icon=, value=, fill=, page= (lists),
        // [disabled] [grayed] [untouchable] [selected], and controller=page for each controller.
        public static string Dump()
        {
            var sb = new StringBuilder();
            lock (GObject.sync)
                foreach (var c in GRoot.inst.children)
                    Write(sb, c, 0, -1, 0, 0, GRoot.inst.width, GRoot.inst.height);
            return sb.ToString();
        }

        static void Write(StringBuilder sb, GObject o, int depth, int index, float cx0, float cy0, float cx1, float cy1)
        {
            var a = o.LocalToGlobal(Vector2.zero);
            var b = o.LocalToGlobal(new Vector2(o.width, o.height));
            float x0 = Math.Min(a.x, b.x), y0 = Math.Min(a.y, b.y), x1 = Math.Max(a.x, b.x), y1 = Math.Max(a.y, b.y);
            if (!o.shown || x1 <= cx0 || x0 >= cx1 || y1 <= cy0 || y0 >= cy1)
                return;
            sb.Append(' ', depth * 2).Append(o.GetType().Name).Append(' ').Append(o.name);
            if (index >= 0)
                sb.Append(" #").Append(index);
            if (!string.IsNullOrEmpty(o.text))
                sb.Append(" \"").Append(Plain(o.text)).Append('"');
            var icon = o is GButton bt ? bt.icon : o is GLabel lb ? lb.icon : null;
            if (o is GLoader ld && ld.url != null)
                sb.Append(" url=").Append(ld.url);
            if (icon != null)
                sb.Append(" icon=").Append(icon);
            if (o is GProgressBar pb)
                sb.Append(" value=").Append(N(pb.value)).Append('/').Append(N(pb.max));
            if (o is GImage im && im.fillAmount < 1)
                sb.Append(" fill=").Append(N(im.fillAmount));
            var list = o as GList;
            if (list != null)
                sb.Append(" page=").Append(N(list.horizontal ? list.scrollPane.posX / list.width : list.scrollPane.posY / list.height));
            sb.Append(o.grayed ? (o.touchable ? " [grayed]" : " [disabled]") : o.touchable ? "" : " [untouchable]");
            if (o is GButton sel && sel.selected)
                sb.Append(" [selected]");
            var com = o as GComponent;
            if (com != null)
                foreach (var c in com._controllers)
                    sb.Append(' ').Append(c.name).Append('=').Append(c.selectedPage);
            sb.Append('\n');
            if (com == null)
                return;
            if (list != null)
            {
                cx0 = Math.Max(cx0, x0);
                cy0 = Math.Max(cy0, y0);
                cx1 = Math.Min(cx1, x1);
                cy1 = Math.Min(cy1, y1);
            }
            var children = com.children;
            for (int i = 0; i < children.Length; i++)
            {
                var c = children[i];
                if ((o is GButton || o is GLabel) && (c.name == "title" && c is GTextField || c.name == "icon" && c is GLoader))
                    continue;
                Write(sb, c, depth + 1, list != null ? i : -1, cx0, cy0, cx1, cy1);
            }
        }

        static string N(double v)
        {
            return v.ToString("0.##", CultureInfo.InvariantCulture);
        }

        // Rich text as read: <img src='ui://pkg/x'/> becomes [x], <br/> and line breaks become \n, other tags go.
        static string Plain(string s)
        {
            s = Regex.Replace(s, "<img[^>]*src=['\"][^'\"]*?([^/'\"]*)['\"][^>]*>", "[$1]");
            s = Regex.Replace(s, "<br\\s*/?>|\n", "\\n");
            return Regex.Replace(s, "<[^>]*>", "");
        }

        // Names from GRoot's children joined by '/'; a number that is no child's name picks the child at that index.
        public static GObject Find(string path)
        {
            GObject o = GRoot.inst;
            foreach (var n in path.Split('/'))
            {
                var com = o as GComponent;
                if (com == null)
                    return null;
                o = com.GetChild(n);
                if (o == null && int.TryParse(n, out var i) && i >= 0 && i < com.numChildren)
                    o = com.GetChildAt(i);
                if (o == null)
                    return null;
            }
            return o;
        }

        // On GRoot, visible (gears included), touchable and enabled all the way up.
        static bool Reachable(GObject obj)
        {
            for (var o = obj; o != null; o = o._parent)
                if (!o.shown || !o.touchable)
                    return false;
                else if (o == GRoot.inst)
                    return true;
            return false;
        }

        static bool IsIn(GObject o, GObject ancestor)
        {
            for (; o != null; o = o._parent)
                if (o == ancestor)
                    return true;
            return false;
        }

        // The topmost object under the point: a button, a list, an opaque component, or target (if given);
        // with onlyOpaque, only opaque components and target. Lists and the root clip their children.
        internal static GObject HitTest(Vector2 p, GObject target, bool onlyOpaque)
        {
            lock (GObject.sync)
                return Hit(GRoot.inst, p, target, onlyOpaque);
        }

        static GObject Hit(GObject o, Vector2 p, GObject target, bool onlyOpaque)
        {
            if (!o.shown || !o.touchable)
                return null;
            var l = o.GlobalToLocal(p);
            bool inside = l.x >= 0 && l.y >= 0 && l.x < o.width && l.y < o.height;
            var com = o as GComponent;
            if (com != null && (inside || !(o is GList || o is GRoot)))
            {
                var children = com.children;
                for (int i = children.Length - 1; i >= 0; i--)
                {
                    var h = Hit(children[i], p, target, onlyOpaque);
                    if (h != null)
                        return h;
                }
            }
            bool self = o == target || com != null && (com.opaque || !onlyOpaque && (o is GButton || o is GList));
            return self && inside ? o : null;
        }

        // Touches the object's centre: a finger reaches it only when it is on screen (and in its list's view);
        // an opaque view drawn above it (a popup, a lock cover) takes the touch instead. True when it reached obj.
        public static bool Click(GObject obj)
        {
            GObject target;
            lock (GObject.sync)
            {
                if (obj == null || !Reachable(obj))
                    return false;
                target = Hit(GRoot.inst, obj.LocalToGlobal(new Vector2(obj.width / 2, obj.height / 2)), obj, true);
                if (target == null)
                    return false;
                if (IsIn(target, obj))
                    target = obj;
            }
            GObject.Bubble(target, "onTouchBegin");
            GObject.Bubble(target, "onTouchEnd");
            GObject.Bubble(target, "onClick");
            return target == obj;
        }

        // Drags a list to a page (a view's width or height) and lets go.
        public static bool Scroll(GObject list, int page)
        {
            var l = list as GList;
            if (l == null || !Reachable(l))
                return false;
            GObject.Bubble(l, "onTouchBegin");
            if (l.horizontal)
                l.scrollPane.posX = page * l.width;
            else
                l.scrollPane.posY = page * l.height;
            GObject.Bubble(l, "onTouchEnd");
            return true;
        }
    }
}
