// Stand-in of the Unity engine: textures (pixels, PNG through the served Stb packages), audio (printed) and Animation.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; internal set; }
        public virtual int height { get; internal set; }
    }

    public enum TextureFormat
    {
        RGB24 = 3,
        ARGB32 = 5,
    }

    /// <summary>Pixels held in memory, rows from the bottom as in the engine.</summary>
    public class Texture2D : Texture
    {
        internal Color[] pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true) { }

        /// <summary>
        /// The format and mipmap arguments are ignored, so every texture keeps full RGBA colours
        /// and an RGB24 texture here can hold alpha below 1, unlike Unity, which stores no alpha
        /// for that format.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            this.width = Math.Max(0, width);
            this.height = Math.Max(0, height);
            pixels = new Color[this.width * this.height];
        }

        public Color[] GetPixels() => (Color[])pixels.Clone();

        /// <summary>
        /// Does nothing here, because the pixels live only in memory; in Unity it uploads the
        /// changed pixels to the graphics card.
        /// </summary>
        public void Apply() { }

        /// <summary>Copies a rectangle of the screen, which is blank (black) here, to (destX, destY).</summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            int x0 = (int)source.x, y0 = (int)source.y, w = (int)source.width, h = (int)source.height;
            for (int y = 0; y < h; y++)
                for (int x = 0; x < w; x++)
                {
                    int sx = x0 + x, sy = y0 + y, dx = destX + x, dy = destY + y;
                    if (sx < 0 || sy < 0 || sx >= Screen.width || sy >= Screen.height) continue;
                    if (dx < 0 || dy < 0 || dx >= width || dy >= height) continue;
                    pixels[dy * width + dx] = Color.black;
                }
        }

        static byte B(float f) => (byte)Math.Round(Mathf.Clamp01(f) * 255f);

        public byte[] EncodeToPNG()
        {
            var data = new byte[width * height * 4];
            for (int row = 0; row < height; row++)
                for (int x = 0; x < width; x++)
                {
                    var c = pixels[(height - 1 - row) * width + x];
                    int i = (row * width + x) * 4;
                    data[i] = B(c.r); data[i + 1] = B(c.g); data[i + 2] = B(c.b); data[i + 3] = B(c.a);
                }
            using var ms = new MemoryStream();
            new StbImageWriteSharp.ImageWriter().WritePng(data, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, ms);
            return ms.ToArray();
        }

        /// <summary>Decodes PNG or JPEG bytes; the texture takes the image's size.</summary>
        public bool LoadImage(byte[] data)
        {
            StbImageSharp.ImageResult img;
            try { img = StbImageSharp.ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha); }
            catch (Exception) { return false; }
            if (img == null) return false;
            width = img.Width;
            height = img.Height;
            pixels = new Color[width * height];
            for (int row = 0; row < height; row++)
                for (int x = 0; x < width; x++)
                {
                    int i = (row * width + x) * 4;
                    pixels[(height - 1 - row) * width + x] = new Color(img.Data[i] / 255f, img.Data[i + 1] / 255f, img.Data[i + 2] / 255f, img.Data[i + 3] / 255f);
                }
            return true;
        }
    }

    /// <summary>A sound asset: only its name.</summary>
    public class AudioClip : Object
    {
    }

    /// <summary>Sound is not played here: prints what plays.</summary>
    public class AudioSource : Behaviour
    {
        bool playing;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        /// <summary>
        /// Stays true until Stop, because no clip ever runs out here; in Unity it turns false once
        /// a non-looping clip ends.
        /// </summary>
        public bool isPlaying => playing;

        static string Name(AudioClip c) => Alive(c) ? c.name : "(no clip)";

        public void Play()
        {
            playing = true;
            Console.WriteLine("Sound: " + gameObject.name + " plays " + Name(clip) + (loop ? " (loop)" : ""));
        }

        public void Stop()
        {
            if (playing) Console.WriteLine("Sound: " + gameObject.name + " stops " + Name(clip));
            playing = false;
        }

        public void PlayOneShot(AudioClip clip)
        {
            Console.WriteLine("Sound: " + gameObject.name + " plays once " + Name(clip));
        }

        internal override void CopyEngineState(Component src, Func<Object, Object> remap)
        {
            base.CopyEngineState(src, remap);
            var s = (AudioSource)src;
            clip = (AudioClip)remap(s.clip);
            volume = s.volume;
            loop = s.loop;
        }
    }

    /// <summary>A named clip's playback state; advances with the frames while playing.</summary>
    public sealed class AnimationState
    {
        public string name { get; internal set; }
        public float time { get; set; }
        public float speed { get; set; } = 1f;
        public float length { get; internal set; }
        public bool enabled { get; set; }

        internal AnimationState Copy() => (AnimationState)MemberwiseClone();
    }

    /// <summary>Clips by name (added with the extra AddClip); IsPlaying holds while time is inside [0, length].</summary>
    public class Animation : Behaviour
    {
        readonly List<AnimationState> states = new List<AnimationState>();

        public AnimationState this[string name] => states.Find(s => s.name == name);

        /// <summary>Extra of the stand-in: adds (or resets) a clip of that length in seconds.</summary>
        public void AddClip(string name, float length)
        {
            var s = this[name];
            if (s == null) { s = new AnimationState { name = name }; states.Add(s); }
            s.length = length;
        }

        /// <summary>Plays the clip from its current time (after Stop or an end that is 0), stopping the others.</summary>
        public bool Play(string name)
        {
            var s = this[name];
            if (s == null)
            {
                Debug.Log("The animation state " + name + " could not be played because it couldn't be found!");
                return false;
            }
            foreach (var o in states) if (o != s && o.enabled) { o.enabled = false; o.time = 0; }
            s.enabled = true;
            return true;
        }

        public void Stop()
        {
            foreach (var s in states) { s.enabled = false; s.time = 0; }
        }

        public bool IsPlaying(string name)
        {
            var s = this[name];
            return s != null && s.enabled && s.time >= 0 && s.time <= s.length;
        }

        internal void Advance(float dt)
        {
            foreach (var s in states)
            {
                if (!s.enabled) continue;
                if (s.time < 0 || s.time > s.length) { s.enabled = false; s.time = 0; continue; }
                s.time += dt * s.speed;
                if (s.time < 0 || s.time > s.length) { s.enabled = false; s.time = 0; }
            }
        }

        internal override void CopyEngineState(Component src, Func<Object, Object> remap)
        {
            base.CopyEngineState(src, remap);
            states.Clear();
            foreach (var s in ((Animation)src).states) states.Add(s.Copy());
        }
    }
}
