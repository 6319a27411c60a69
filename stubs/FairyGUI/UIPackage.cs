// Stand-in for FairyGUI (packages): AddPackage reads the plain XML view file Resources/UI/<name>.xml (this
// project's own format, in place of the editor's published package); CreateObject builds a component from it.
// <package name="p"> holds one element per item: <component|button|label|text|richtext|loader|list|graph|image|
// progressbar name="N" ...>. Inside a component: <controller name="c" pages="a,b"/> and child elements of the same
// kinds. Attributes: x y width height, visible/touchable="false", opaque="true", src="Item" or "ui://pkg/Item" (the
// content of another item), text/title, url/icon, value/max, fill, defaultItem/layout="row"/lineGap (lists), and
// gear="c:0,2" (display gear: shown only on those pages of the parent's controller c).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml.Linq;

namespace FairyGUI
{
    public class UIPackage
    {
        static readonly Dictionary<string, UIPackage> packages = new Dictionary<string, UIPackage>();
        readonly Dictionary<string, XElement> _items = new Dictionary<string, XElement>();
        public string name;

        public static UIPackage AddPackage(string assetPath)
        {
            lock (GObject.sync)
            {
                if (packages.TryGetValue(assetPath, out var pkg))
                    return pkg;
                var doc = XElement.Load(Path.Combine(AppContext.BaseDirectory, "Resources", "UI", assetPath + ".xml"));
                pkg = new UIPackage { name = (string)doc.Attribute("name") ?? assetPath };
                foreach (var e in doc.Elements())
                    pkg._items[(string)e.Attribute("name")] = e;
                packages[pkg.name] = pkg;
                return pkg;
            }
        }

        public static UIPackage GetByName(string pkgName)
        {
            lock (GObject.sync)
                return packages.TryGetValue(pkgName, out var pkg) ? pkg : null;
        }

        // Null when the package or the item is unknown, as in FairyGUI.
        public static GObject CreateObject(string pkgName, string resName)
        {
            lock (GObject.sync)
            {
                var pkg = GetByName(pkgName);
                if (pkg == null || !pkg._items.TryGetValue(resName, out var e))
                    return null;
                var obj = Build(pkg, e);
                // FairyGUI builds resourceURL from the package and item ids with no slash; here it
                // holds the names with a slash, and GList uses it as its pool key.
                obj.resourceURL = "ui://" + pkgName + "/" + resName;
                return obj;
            }
        }

        public static GObject CreateObjectFromURL(string url)
        {
            var parts = url.Substring(5).Split('/');
            return CreateObject(parts[0], parts[1]);
        }

        static GObject Build(UIPackage pkg, XElement e)
        {
            GObject obj;
            switch (e.Name.LocalName)
            {
                case "button": obj = new GButton(); break;
                case "label": obj = new GLabel(); break;
                case "list": obj = new GList(); break;
                case "progressbar": obj = new GProgressBar(); break;
                case "text": obj = new GTextField(); break;
                case "richtext": obj = new GRichTextField(); break;
                case "loader": obj = new GLoader(); break;
                case "graph": obj = new GGraph(); break;
                case "image": obj = new GImage(); break;
                default: obj = new GComponent(); break;
            }
            obj.name = (string)e.Attribute("name") ?? "";
            var src = (string)e.Attribute("src");
            if (src != null)
            {
                var owner = pkg;
                if (src.StartsWith("ui://"))
                {
                    var parts = src.Substring(5).Split('/');
                    owner = GetByName(parts[0]);
                    src = parts[1];
                }
                Fill(owner, obj, owner._items[src]);
            }
            Fill(pkg, obj, e);
            return obj;
        }

        static float F(XElement e, string attr, float def)
        {
            var a = (string)e.Attribute(attr);
            return a == null ? def : float.Parse(a, CultureInfo.InvariantCulture);
        }

        static void Fill(UIPackage pkg, GObject obj, XElement e)
        {
            if (obj is GComponent com)
                foreach (var c in e.Elements())
                {
                    if (c.Name.LocalName == "controller")
                    {
                        com._controllers.Add(new Controller((string)c.Attribute("name"), ((string)c.Attribute("pages")).Split(',')));
                        continue;
                    }
                    var child = Build(pkg, c);
                    var gear = (string)c.Attribute("gear");
                    if (gear != null)
                    {
                        var parts = gear.Split(':');
                        child.gearCtrl = com.GetController(parts[0]);
                        child.gearPages = Array.ConvertAll(parts[1].Split(','), int.Parse);
                    }
                    com.AddChild(child);
                }
            if ((obj is GButton || obj is GLabel) && obj.asCom.GetChild("title") == null)
                obj.asCom.AddChild(new GTextField { name = "title" });
            obj.SetXY(F(e, "x", obj.x), F(e, "y", obj.y));
            obj.SetSize(F(e, "width", obj.width), F(e, "height", obj.height));
            obj.visible = (string)e.Attribute("visible") != "false" && obj.visible;
            obj.touchable = (string)e.Attribute("touchable") != "false" && obj.touchable;
            foreach (var a in e.Attributes())
            {
                var v = a.Value;
                switch (a.Name.LocalName)
                {
                    case "opaque": ((GComponent)obj).opaque = v == "true"; break;
                    case "text": case "title": obj.text = v; break;
                    case "url": ((GLoader)obj).url = v; break;
                    case "icon": if (obj is GButton b) b.icon = v; else ((GLabel)obj).icon = v; break;
                    case "value": ((GProgressBar)obj).value = F(e, "value", 0); break;
                    case "max": ((GProgressBar)obj).max = F(e, "max", 100); break;
                    case "fill": ((GImage)obj).fillAmount = F(e, "fill", 1); break;
                    case "defaultItem": ((GList)obj).defaultItem = v; break;
                    case "layout": ((GList)obj).horizontal = v == "row"; break;
                    case "lineGap": ((GList)obj).lineGap = F(e, "lineGap", 0); break;
                }
            }
        }
    }
}
