// Engine stand-in: input that the host feeds, the screen, the camera and scene loading. Not the engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None, Return, Escape, Space, Minus, Equals,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow, DownArrow, RightArrow, LeftArrow
    }

    // The host says what is held and what went down this frame.
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        static bool mouseHeld, mouseDown;

        public static Vector3 mousePosition { get; set; }

        public static void Press(KeyCode key) { held.Add(key); down.Add(key); }
        public static void Release(KeyCode key) { held.Remove(key); }
        public static void PressMouse() { mouseHeld = true; mouseDown = true; }
        public static void ReleaseMouse() { mouseHeld = false; }

        internal static void EndFrame() { down.Clear(); mouseDown = false; }
        internal static void Clear() { held.Clear(); down.Clear(); mouseHeld = mouseDown = false; mousePosition = Vector3.zero; }

        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        /// <summary>
        /// An unknown name gives KeyCode.None here, so the result is false, where Unity throws.
        /// Names are matched case-insensitively against the enum names, so arrow keys take names
        /// like "UpArrow" rather than Unity's "up".
        /// </summary>
        public static bool GetKeyDown(string name) { return GetKeyDown(KeyFromName(name)); }
        /// <summary>
        /// Only button 0 is tracked in this stub, and any other button gives false; Unity also
        /// reports buttons 1 and 2.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }

        public static float GetAxisRaw(string axis)
        {
            // Only "Vertical" reads keys in this stub, and every other name, "Horizontal"
            // included, gives 0. Unity reads the axes set up in its input settings and throws for
            // an unknown one.
            if (axis != "Vertical") return 0f;
            return (GetKey(KeyCode.W) || GetKey(KeyCode.UpArrow) ? 1f : 0f) - (GetKey(KeyCode.S) || GetKey(KeyCode.DownArrow) ? 1f : 0f);
        }

        public static KeyCode KeyFromName(string name)
        {
            return Enum.TryParse(name, true, out KeyCode key) ? key : KeyCode.None;
        }
    }

    public struct Resolution
    {
        public int width;
        public int height;
    }

    public static class Screen
    {
        public static int width = 1920, height = 1080;
        public static bool fullScreen;

        // The display's modes: a short fixed list.
        public static Resolution[] resolutions
        {
            get
            {
                return new[] {
                    new Resolution { width = 1280, height = 720 }, new Resolution { width = 1600, height = 900 },
                    new Resolution { width = 1920, height = 1080 }, new Resolution { width = 1920, height = 1200 },
                    new Resolution { width = 2560, height = 1080 } };
            }
        }

        // Takes effect at the end of the frame: until then width and height stay.
        public static void SetResolution(int w, int h, bool full) { pending = (w, h, full); }

        static (int w, int h, bool full)? pending;
        internal static void EndFrame()
        {
            if (pending.HasValue) (width, height, fullScreen) = pending.Value;
            pending = null;
        }

        internal static void Reset() { width = 1920; height = 1080; fullScreen = false; pending = null; }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public Rect rect = new Rect(0, 0, 1, 1);

        public float aspect { get { return (float)Screen.width / Screen.height; } }

        // The camera tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.Live())
                {
                    if (go.tag == "MainCamera" && go.activeInHierarchy && go.GetComponent<Camera>() != null) return go.GetComponent<Camera>();
                }
                return null;
            }
        }

        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            Vector3 p = transform.position;
            // v.z is the distance in front of the camera.
            return new Vector3(p.x + (v.x - 0.5f) * 2f * orthographicSize * aspect, p.y + (v.y - 0.5f) * 2f * orthographicSize, p.z + v.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            return ViewportToWorldPoint(new Vector3(s.x / Screen.width, s.y / Screen.height, s.z));
        }

        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            Vector3 p = transform.position;
            return new Vector3(((w.x - p.x) / (2f * orthographicSize * aspect) + 0.5f) * Screen.width,
                ((w.y - p.y) / (2f * orthographicSize) + 0.5f) * Screen.height, 0f);
        }
    }

    public class AsyncOperation
    {
        internal string sceneName;
        public float progress;
        public bool allowSceneActivation = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public Scene(string name, int buildIndex) { this.name = name; this.buildIndex = buildIndex; }
        public string name { get; }
        public int buildIndex { get; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() { return Engine.activeScene; }

        // The load happens at the end of the frame.
        public static void LoadScene(string name) { LoadSceneAsync(name); }

        // Progress holds at 0.9 while allowSceneActivation is false.
        public static AsyncOperation LoadSceneAsync(string name)
        {
            var op = new AsyncOperation { sceneName = name, progress = 0.9f };
            Engine.loads.Add(op);
            return op;
        }
    }
}
