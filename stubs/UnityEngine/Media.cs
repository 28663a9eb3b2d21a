// Stands in for the Unity engine: sounds, animations, textures and WWW. Art and sound are blank:
// a clip has a name and a length only, plays for that long, and is printed when it starts.
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }

        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool playOnAwake = true;

        [NonSerialized] private float startTime = float.NegativeInfinity;
        [NonSerialized] private bool playing;

        /// <summary>True while the clip runs: its length divided by the pitch.</summary>
        public bool isPlaying
        {
            get { return playing && clip != null && Time.time - startTime < clip.length / Math.Abs(pitch); }
        }

        /// <summary>Starts the clip and prints it, with the source's volume.</summary>
        public void Play()
        {
            playing = true;
            startTime = Time.time;
            if (clip != null)
            {
                Console.WriteLine("Sound: " + clip.name + " at volume " + volume.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture));
            }
        }

        public void Stop()
        {
            playing = false;
        }
    }

    public class AnimationClip : Object
    {
        public float length { get; private set; }

        public AnimationClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }
    }

    public class Animation : Behaviour
    {
        public AnimationClip clip;

        [NonSerialized] private float startTime = float.NegativeInfinity;
        [NonSerialized] private bool playing;

        public bool isPlaying
        {
            get { return playing && clip != null && Time.time - startTime < clip.length; }
        }

        public bool Play()
        {
            playing = clip != null;
            startTime = Time.time;
            return playing;
        }

        public void Stop()
        {
            playing = false;
        }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public enum TextureFormat
    {
        RGB24 = 3,
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height)
        {
        }

        /// <summary>Takes the size of a PNG image; its pixels are not kept.</summary>
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G')
            {
                return false;
            }
            width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
            height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
            return true;
        }
    }

    public class Sprite : Object
    {
    }

    /// <summary>
    /// A real HTTP GET, sent through the proxy that the environment variable UNITY_WWW_PROXY
    /// names, when it names one. Yielding it in a coroutine waits until it is done.
    /// </summary>
    public class WWW
    {
        private readonly Task<byte[]> request;

        public WWW(string url)
        {
            string proxy = Environment.GetEnvironmentVariable("UNITY_WWW_PROXY");
            HttpClientHandler handler = new HttpClientHandler { UseProxy = !string.IsNullOrEmpty(proxy) };
            if (handler.UseProxy)
            {
                handler.Proxy = new WebProxy(proxy);
            }
            request = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(10) }.GetByteArrayAsync(url);
        }

        internal void Wait()
        {
            ((IAsyncResult)request).AsyncWaitHandle.WaitOne();
        }

        public bool isDone
        {
            get { return request.IsCompleted; }
        }

        public byte[] bytes
        {
            get { return request.Status == TaskStatus.RanToCompletion ? request.Result : new byte[0]; }
        }

        public string text
        {
            get { return System.Text.Encoding.UTF8.GetString(bytes); }
        }

        public void LoadImageIntoTexture(Texture2D texture)
        {
            texture.LoadImage(bytes);
        }
    }
}
