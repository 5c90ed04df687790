// Stand-in of the Unity engine: orthographic cameras mapping screen pixels to world units.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public bool orthographic { get; set; } = true;
        public float orthographicSize { get; set; } = 5f;
        public int cullingMask { get; set; } = -1;
        /// <summary>Normalized viewport on the screen; the mapping below goes through it.</summary>
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

        /// <summary>The enabled camera on an active scene object tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (var c in allCameras)
                    if (c.gameObject.tag == "MainCamera") return c;
                return null;
            }
        }

        /// <summary>Enabled cameras on active scene objects.</summary>
        public static Camera[] allCameras
        {
            get
            {
                var list = new List<Camera>();
                foreach (var c in Engine.allComponents.ToArray())
                    if (c is Camera cam && Alive(cam) && cam.enabledField && !cam.gameObject.isAsset && cam.gameObject.activeInHierarchy)
                        list.Add(cam);
                return list.ToArray();
            }
        }

        float PixelWidth => Screen.width * rect.width;
        float PixelHeight => Screen.height * rect.height;
        float ViewHeight => 2f * orthographicSize;
        float ViewWidth => PixelHeight == 0 ? 0 : ViewHeight * PixelWidth / PixelHeight;

        /// <summary>Screen pixels (z: distance in front of the camera) to a world point.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            var c = transform.position;
            float sx = PixelWidth == 0 ? 0 : (p.x - Screen.width * rect.x) / PixelWidth - 0.5f;
            float sy = PixelHeight == 0 ? 0 : (p.y - Screen.height * rect.y) / PixelHeight - 0.5f;
            return new Vector3(c.x + sx * ViewWidth, c.y + sy * ViewHeight, c.z + p.z);
        }

        /// <summary>A world point to screen pixels (z: distance in front of the camera).</summary>
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var c = transform.position;
            float w = ViewWidth, h = ViewHeight;
            float x = w == 0 ? 0 : ((p.x - c.x) / w + 0.5f) * PixelWidth + Screen.width * rect.x;
            float y = h == 0 ? 0 : ((p.y - c.y) / h + 0.5f) * PixelHeight + Screen.height * rect.y;
            return new Vector3(x, y, p.z - c.z);
        }

        internal override void CopyEngineState(Component src, Func<Object, Object> remap)
        {
            base.CopyEngineState(src, remap);
            var s = (Camera)src;
            orthographic = s.orthographic;
            orthographicSize = s.orthographicSize;
            cullingMask = s.cullingMask;
            rect = s.rect;
        }
    }
}
