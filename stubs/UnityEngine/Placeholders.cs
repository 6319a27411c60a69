// Stand-in for UnityEngine (rendering, particles, audio, camera, UGUI, editor attributes): plain placeholders that keep
// the values set on them. Camera.main is the live enabled camera tagged "MainCamera"; it projects with a plain perspective.
using System;
using System.Collections.Generic;
using UnityEngine.Rendering;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        internal static readonly List<Camera> all = new List<Camera>();

        public Camera()
        {
            lock (all) all.Add(this);
        }

        public static Camera main
        {
            get
            {
                lock (all)
                {
                    all.RemoveAll(c => c.destroyed);
                    return all.Find(c => c.enabled && c.go.live && c.go.tag == "MainCamera");
                }
            }
        }

        // Screen pixels from the bottom left; z is the depth in front of the camera (negative = behind).
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            var h = HalfView(p.z);
            return new Vector3((p.x / h.x + 1) * 0.5f * Screen.width, (p.y / h.y + 1) * 0.5f * Screen.height, p.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            var h = HalfView(position.z);
            var p = new Vector3((position.x / Screen.width * 2 - 1) * h.x, (position.y / Screen.height * 2 - 1) * h.y, position.z);
            return transform.position + transform.rotation * p;
        }

        // Half the width and height of the view at a depth.
        Vector2 HalfView(float depth)
        {
            float d = Math.Max(Math.Abs(depth), 1e-6f);
            float hy = d * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            return new Vector2(hy * Screen.width / Screen.height, hy);
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public ShadowCastingMode shadowCastingMode = ShadowCastingMode.On;
        public bool receiveShadows = true;
        internal MaterialPropertyBlock block;

        // The renderer keeps a copy of the block's values, and hands them back into a block.
        public void SetPropertyBlock(MaterialPropertyBlock properties) => block = properties.CopyTo(new MaterialPropertyBlock());

        public void GetPropertyBlock(MaterialPropertyBlock dest) => (block ?? new MaterialPropertyBlock()).CopyTo(dest);
    }

    public class MeshRenderer : Renderer
    {
    }

    public sealed class TrailRenderer : Renderer
    {
        public float time = 5f;
        public bool emitting = true;
    }

    public sealed class ParticleSystem : Component
    {
        public bool isPlaying = true;

        /// <summary>
        /// The argument is ignored, and only this system's isPlaying turns false. In Unity, true
        /// also stops the particle systems on child objects.
        /// </summary>
        public void Stop(bool withChildren) => isPlaying = false;
    }

    public sealed class MaterialPropertyBlock
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public void SetColor(string name, Color value)
        {
            lock (values) values[name] = value;
        }

        public void SetFloat(string name, float value)
        {
            lock (values) values[name] = value;
        }

        public void SetInt(string name, int value)
        {
            lock (values) values[name] = value;
        }

        internal MaterialPropertyBlock CopyTo(MaterialPropertyBlock dest)
        {
            List<KeyValuePair<string, object>> copy;
            lock (values) copy = new List<KeyValuePair<string, object>>(values);
            lock (dest.values)
            {
                dest.values.Clear();
                foreach (var kv in copy) dest.values[kv.Key] = kv.Value;
            }
            return dest;
        }
    }

    public class Material : Object
    {
    }

    public class Texture : Object
    {
    }

    public sealed class Sprite : Object
    {
    }

    public sealed class AudioClip : Object
    {
    }

    // No network: nothing is downloaded.
    public sealed class WWW
    {
        public WWW(string url)
        {
        }

        public byte[] bytes => new byte[0];
    }

    public class GUI
    {
        /// <summary>
        /// This always returns false and draws nothing. In Unity the button is drawn, and the call
        /// returns true on the frame it is clicked.
        /// </summary>
        public static bool Button(Rect position, string text) => false;
    }

    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip)
        {
        }
    }

    public sealed class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }

    public sealed class HideInInspector : Attribute
    {
    }

    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
        public int order { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public RequireComponent(Type requiredComponent)
        {
        }
    }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode
    {
        Off,
        On,
        TwoSided,
        ShadowsOnly
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text;
    }

    public class Image : Graphic
    {
        public float pixelsPerUnitMultiplier = 1f;
    }
}

namespace UnityEngine.UIElements.Experimental
{
    public static class Easing
    {
        public static float OutQuad(float t) => t * (2 - t);
    }
}
