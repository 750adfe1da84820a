// Engine stand-in: sprites, lines, sound and the canvas. Nothing is drawn or played: the host
// prints what these hold.
using System.Collections.Generic;

namespace UnityEngine
{
    // Blank art with a name.
    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;
    }

    public class LineRenderer : Behaviour
    {
        Vector3[] points = new Vector3[0];
        public bool useWorldSpace = true;
        public float startWidth, endWidth;
        public Color endColor = Color.white;

        public int numPositions
        {
            get { return points.Length; }
            set { System.Array.Resize(ref points, value); }
        }

        public void SetPosition(int index, Vector3 position) { points[index] = position; }
        public Vector3 GetPosition(int index) { return points[index]; }

        internal override void OnCloned() { points = (Vector3[])points.Clone(); }
    }

    // The device is not rebuilt: playing is a flag.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera;
    }

    // Keeps the raw colour and alpha: the overlay's fades count alpha from 0 to 255.
    public class CanvasRenderer
    {
        Color color = Color.white;
        float alpha = 1f;

        public void SetColor(Color c) { color = c; }
        public Color GetColor() { return color; }
        public void SetAlpha(float a) { alpha = a; }
        public float GetAlpha() { return alpha; }

        internal CanvasRenderer Copy() { return (CanvasRenderer)MemberwiseClone(); }
    }
}
