// Stand-in for the rest of the Unity engine that the game's scripts touch: time, input that the
// host sets each frame, screen, random numbers, the log, an orthographic camera, raycasts against
// box colliders, the GUI label, canvas groups, sprites and audio (no audio device), the UI Text and
// Image, the event system and analytics (written to the console). No renderer.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime;
        public static float time;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    /// <summary>The host sets the mouse and touches each frame; a button press is the first frame
    /// it is held, a release the first frame it is not.</summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        public static bool mouseHeld;
        static bool mouseHeldLastFrame;
        public static Touch[] touches = new Touch[0];

        public static int touchCount => touches.Length;
        public static bool GetMouseButton(int button) => mouseHeld;
        public static bool GetMouseButtonDown(int button) => mouseHeld && !mouseHeldLastFrame;
        public static bool GetMouseButtonUp(int button) => !mouseHeld && mouseHeldLastFrame;
        internal static void EndFrame() => mouseHeldLastFrame = mouseHeld;
    }

    public static class Screen
    {
        public static int width = 1920;
        public static int height = 1080;
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        public static void InitState(int seed) => random = new System.Random(seed);
        /// <summary>From min up to, not including, max.</summary>
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    /// <summary>An orthographic camera; main is the first active one.</summary>
    public class Camera : Component
    {
        public float orthographicSize = 5;

        public static Camera main => Object.FindObjectOfType<Camera>();

        public Ray ScreenPointToRay(Vector3 screenPoint)
        {
            float unitsPerPixel = orthographicSize / (Screen.height / 2f);
            Quaternion r = transform.rotation;
            Vector3 offset = r * Vector3.right * ((screenPoint.x - Screen.width / 2f) * unitsPerPixel) + r * Vector3.up * ((screenPoint.y - Screen.height / 2f) * unitsPerPixel);
            return new Ray(transform.position + offset, r * Vector3.forward);
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Collider collider;
    }

    public class Collider : Component { }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    public static class Physics
    {
        /// <summary>The nearest hit on an active box collider ahead of the ray.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = default;
            float nearest = float.MaxValue;
            foreach (BoxCollider box in Object.FindObjectsOfType<BoxCollider>())
            {
                Quaternion toBox = Quaternion.Inverse(box.transform.rotation);
                Vector3 origin = toBox * (ray.origin - box.transform.position) - box.center;
                Vector3 direction = toBox * ray.direction;
                float near = 0, far = float.MaxValue;
                for (int axis = 0; axis < 3; axis++)
                {
                    float o = origin[axis], d = direction[axis], half = box.size[axis] / 2;
                    if (MathF.Abs(d) < 1e-6f)
                    {
                        if (MathF.Abs(o) > half) far = -1;
                        continue;
                    }
                    near = MathF.Max(near, MathF.Min((-half - o) / d, (half - o) / d));
                    far = MathF.Min(far, MathF.Max((-half - o) / d, (half - o) / d));
                }
                if (near <= far && near < nearest)
                {
                    nearest = near;
                    hitInfo = new RaycastHit { point = ray.origin + ray.direction * near, collider = box };
                }
            }
            return !(hitInfo.collider is null);
        }
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
    }

    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class AudioSource : Component
    {
        /// <summary>There is no audio device: nothing is heard.</summary>
        public void PlayOneShot(AudioClip clip) { }
    }

    public enum TextAnchor { UpperLeft }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    public static class GUI
    {
        /// <summary>This frame's labels, in the order they were drawn.</summary>
        public static readonly List<string> labels = new List<string>();

        public static void Label(Rect position, string text, GUIStyle style) => labels.Add(text);
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }

    public class Image : Component
    {
        public Sprite sprite;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Component
    {
        public static EventSystem current => Object.FindObjectOfType<EventSystem>();

        /// <summary>The pointer is over UI when it is inside the rect of an active, visible canvas
        /// group, the rect centred on its position in screen pixels.</summary>
        public bool IsPointerOverGameObject()
        {
            foreach (CanvasGroup group in Object.FindObjectsOfType<CanvasGroup>())
            {
                RectTransform rect = (RectTransform)group.transform;
                if (group.alpha > 0 &&
                    MathF.Abs(Input.mousePosition.x - rect.position.x) <= rect.sizeDelta.x / 2 &&
                    MathF.Abs(Input.mousePosition.y - rect.position.y) <= rect.sizeDelta.y / 2)
                {
                    return true;
                }
            }
            return false;
        }
    }

    public class PointerEventData
    {
        public Vector2 delta;

        public PointerEventData(EventSystem eventSystem) { }
    }
}

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static void CustomEvent(string customEventName) => Console.WriteLine("Analytics event: " + customEventName);
    }
}
