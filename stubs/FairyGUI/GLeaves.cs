// Stand-in for FairyGUI (leaf objects and settings): text fields, loader, graph, image, GoWrapper, UIConfig,
// NAudioClip, StageCamera, UpdateContext. There is no renderer: they keep what the code sets and reads back.
using UnityEngine;

namespace FairyGUI
{
    public class GTextField : GObject
    {
        string _text = "";
        public Color color = Color.white;

        public override string text { get { return _text; } set { _text = value ?? ""; } }
    }

    // Takes FairyGUI's HTML subset (<font color>, <img src width height/>, <br/>) as it is.
    public class GRichTextField : GTextField
    {
    }

    public class GLoader : GObject
    {
        public string url;
    }

    public class GImage : GObject
    {
        public float fillAmount = 1;
        public Color color = Color.white;
    }

    public class GGraph : GObject
    {
        internal GoWrapper nativeObject;

        public void SetNativeObject(GoWrapper obj)
        {
            nativeObject = obj;
        }
    }

    // Holds a 3D object (a model or an effect) shown inside a graph.
    public class GoWrapper
    {
        GameObject _wrapTarget;

        public GoWrapper(GameObject go)
        {
            _wrapTarget = go;
        }

        public GameObject wrapTarget => _wrapTarget;

        public void CacheRenderers()
        {
        }

        public void Dispose()
        {
            _wrapTarget = null;
        }
    }

    public class NAudioClip
    {
        public AudioClip nativeClip;

        public NAudioClip(AudioClip audioClip)
        {
            nativeClip = audioClip;
        }
    }

    public class UIConfig
    {
        public static string defaultFont = "";
        public static NAudioClip buttonSound;
    }

    public class StageCamera
    {
        public static Camera main;
    }

    public class UpdateContext
    {
    }
}
