// Stand-in for FairyGUI (the root and the stage): GRoot, made on first use at the 1080x1920 design size, and Stage,
// which reads the engine's Input for the touch position and hit-tests the visible UI under it.
using UnityEngine;

namespace FairyGUI
{
    public class GRoot : GComponent
    {
        static GRoot _inst;
        bool _soundEnabled = true;

        public static GRoot inst
        {
            get
            {
                lock (sync)
                    return _inst ?? (_inst = new GRoot());
            }
        }

        GRoot()
        {
            name = "GRoot";
            SetSize(1080, 1920);
        }

        // Button clicks would play UIConfig.buttonSound while sound is on; there is no audio device here.
        public void EnableSound()
        {
            _soundEnabled = true;
        }

        public void DisableSound()
        {
            _soundEnabled = false;
        }
    }

    public class Stage
    {
        public static Stage inst { get; } = new Stage();

        // The pointer in stage coordinates (y down): the first touch, else the mouse.
        public Vector2 touchPosition
        {
            get
            {
                Vector2 p = Input.touchCount > 0 ? Input.touches[0].position : (Vector2)Input.mousePosition;
                return new Vector2(p.x, Screen.height - p.y);
            }
        }

        // True while the pointer is over a touchable object of the visible UI (see UITree.HitTest).
        public static bool isTouchOnUI => UITree.HitTest(inst.touchPosition, null, false) != null;
    }
}
