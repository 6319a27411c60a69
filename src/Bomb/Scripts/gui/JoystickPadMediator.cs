/*
 * Implements a floating virtual joystick. A press not over FairyGUI UI moves the pad to the touch
 * point and shows it, dragging builds an offset, and release hides the pad and zeroes the offset.
 * While Enabled, Update runs once a frame through NextFrameController. Each frame it reads mouse
 * or single-touch input, draws the indicator clamped to 50 units from the center, and publishes a
 * unit direction to UIService.playerIntendDirection.
 */
using FairyGUI;
using UnityEngine;

namespace Bomb.Scripts.gui
{
    public class JoystickPadMediator : NTUIMediatorBase
    {
        private GObject indicator;
        private float centerX;
        private float centerY;
        Vector3 lastMousePos;

        public Vector2 offset = Vector2.zero;

        const float DIST = 50f;

        public Vector2 direction;

        public JoystickPadMediator(GComponent res) : base(res)
        {
            Start();
        }

        private void Start()
        {
            indicator = _mainView.GetChild("indicator");
            var center = _mainView.GetChild("center");
            centerX = center.x;
            centerY = center.y;
            onRelease();
        }

        private bool _isPressing;
        private bool _enabled;
        private bool _looping;

        public bool Enabled
        {
            get { return _enabled; }
            set
            {
                _enabled = value;
                // Every toggle drops any press in progress and hides the pad. Enabling starts a
                // per-frame loop, unless one is still queued, that stops once _enabled is false.
                onRelease();
                if (_enabled && !_looping)
                {
                    Update();
                }

            }
        }

        private void Update()
        {
            DoUpdateInput();
            // The offset is in screen pixels with y up, while the UI places children with y down,
            // so y is flipped after clamping. Example: an offset of (30, 40) has length 50, stays
            // as is, and puts the indicator at center + (30, −40).
            var vector = Vector2.ClampMagnitude(offset, DIST);
            vector.y *= -1;
            indicator.SetXY(vector.x + centerX, centerY + vector.y);
            float angle = Mathf.Atan2(vector.y, vector.x) * 180 / Mathf.PI;
            indicator.rotation = angle + 90;
            // Records whether a next-frame call is queued, so the Enabled setter does not start a
            // second loop.
            _looping = _enabled;
            if (_enabled)
            {
                NextFrameController.active.Enqueue(Update);
            }
        }

        void DoUpdateInput()
        {
            // Calculate pointer vector
            if (Input.GetMouseButtonDown(0) && !Stage.isTouchOnUI)
            {
                lastMousePos = Input.mousePosition;
                onPress();
            }
            if (Input.GetMouseButton(0) && _isPressing)
            {
                // Mouse offset is the total distance from the press point, while the touch path
                // below adds up per-frame deltas.
                offset = Input.mousePosition - lastMousePos;
                onMove();
            }
            // The touch branch is skipped on any frame that handles a mouse release.
            if (Input.GetMouseButtonUp(0) && _isPressing)
            {
                onRelease();
            }
            else if (Input.touchCount == 1)
            {
                foreach (Touch touch in Input.touches)
                {
                    if (touch.phase== TouchPhase.Began && !Stage.isTouchOnUI)
                    {
                        lastMousePos = touch.position;
                        onPress();
                    }
                    else if (touch.phase == TouchPhase.Canceled || touch.phase== TouchPhase.Ended)
                    {
                        onRelease();
                    }
                    else if (touch.phase== TouchPhase.Moved && _isPressing)
                    {
                        offset += touch.deltaPosition;
                        onMove();
                    }
                }
            }
            // A zero offset, as while idle, normalizes to a zero vector before the rotation.
            direction = offset.normalized;
            float newX, newY;
            PointUtil.RotatePoint(direction.x, direction.y, -45 * Mathf.Deg2Rad, out newX, out newY);
            direction.x = newX;
            direction.y = -newY;
            UIService.getInstance().playerIntendDirection = direction;
        }

        void onMove()
        {

        }

        void onRelease()
        {
            offset = Vector2.zero;
            _mainView.visible = false;
            _isPressing = false;
        }

        void onPress()
        {
            offset = Vector2.zero;
            // Places the pad at the touch point in its parent's local coordinates, so a new drag
            // starts from there.
            Vector2 pos = _mainView.parent.GlobalToLocal(Stage.inst.touchPosition);
            _mainView.SetXY(pos.x, pos.y);
            _mainView.visible = true;
            _isPressing = true;
        }
    }
}
