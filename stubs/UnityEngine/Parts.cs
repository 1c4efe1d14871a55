// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.EventSystems): a plain
// stand-in, not the real engine. The renderer, the sound device, the animation system and the UI
// only hold state here; Application, Input and Unity's own PlayerPrefs are kept in memory.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public bool enableEmission;
        public float startSize;
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool isPlaying { get; private set; }
        /// <summary>Every clip it sounded, one-shots and clip on Play, in order.</summary>
        public List<AudioClip> Played = new List<AudioClip>();
        public void PlayOneShot(AudioClip clip) => Played.Add(clip);
        public void Play()
        {
            Played.Add(clip);
            isPlaying = true;
        }
        public void Stop() => isPlaying = false;
    }

    public struct AnimatorStateInfo
    {
        public int nameHash;
    }

    public class Animator : Behaviour
    {
        string state = "";
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly HashSet<string> triggers = new HashSet<string>();
        public void Play(string stateName) => state = "Base Layer." + stateName;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { nameHash = StringToHash(state) };
        public void SetTrigger(string name) => triggers.Add(name);
        public bool GetBool(string name) => triggers.Contains(name);
        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out var v) ? v : 0;

        /// <summary>FNV-1a: fixed across runs.</summary>
        public static int StringToHash(string name)
        {
            uint hash = 2166136261;
            foreach (char c in name) hash = (hash ^ c) * 16777619;
            return (int)hash;
        }
    }

    /// <summary>The legacy animation component.</summary>
    public class Animation : Behaviour
    {
        string playing;
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Play(string animation)
        {
            playing = animation;
            isPlaying = true;
        }
        public bool IsPlaying(string name) => isPlaying && playing == name;
    }

    public class AsyncOperation
    {
        readonly string level;
        readonly int started = Host.frame;
        bool allowed;
        public float progress;
        public bool isDone;
        public bool allowSceneActivation = true;
        internal AsyncOperation(string level) { this.level = level; }

        /// <summary>
        /// At the end of each frame: progress reaches 0.9 the frame after the start; the frame after
        /// the one in which activation is allowed, the level loads.
        /// </summary>
        internal void Step()
        {
            if (started == Host.frame) return;
            if (progress < 0.9f) progress = 0.9f;
            else if (allowed)
            {
                progress = 1;
                isDone = true;
                Host.Load(level);
            }
            else allowed = allowSceneActivation;
        }
    }

    public static class Application
    {
        public static string loadedLevelName = "";
        public static bool isShowingSplashScreen;
        public static int targetFrameRate;
        /// <summary>The folder of PreviewLabs.PlayerPrefs' save file; the current folder unless the host sets it.</summary>
        public static string persistentDataPath = ".";

        /// <summary>Destroys the scene, then calls Host.LevelLoaded to lay out the level.</summary>
        public static void LoadLevel(string name) => Host.Load(name);

        public static AsyncOperation LoadLevelAsync(string name)
        {
            var operation = new AsyncOperation(name);
            Host.loads.Add(operation);
            return operation;
        }
    }

    /// <summary>The keyboard, mouse and touch screen; the Set members are the host's.</summary>
    public static class Input
    {
        static readonly Dictionary<string, bool> buttons = new Dictionary<string, bool>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static bool[] mouse = new bool[3], mouseBefore = new bool[3];
        static Touch[] touches = new Touch[0];
        public static Vector3 mousePosition { get; set; }

        public static bool GetButton(string name) => buttons.TryGetValue(name, out var down) && down;
        public static float GetAxis(string name) => axes.TryGetValue(name, out var value) ? value : 0;
        public static float GetAxisRaw(string name) => GetAxis(name);
        public static bool GetMouseButton(int button) => mouse[button];
        public static bool GetMouseButtonDown(int button) => mouse[button] && !mouseBefore[button];
        public static bool GetMouseButtonUp(int button) => !mouse[button] && mouseBefore[button];
        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];

        public static void SetButton(string name, bool down) => buttons[name] = down;
        public static void SetAxis(string name, float value) => axes[name] = value;
        public static void SetMouseButton(int button, bool down) => mouse[button] = down;
        public static void SetTouches(params Touch[] now) => touches = now;

        internal static void EndFrame() => mouseBefore = (bool[])mouse.Clone();

        internal static void Clear()
        {
            buttons.Clear();
            axes.Clear();
            mouse = new bool[3];
            mouseBefore = new bool[3];
            touches = new Touch[0];
            mousePosition = Vector3.zero;
        }
    }

    /// <summary>Unity's own PlayerPrefs, kept in memory.</summary>
    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, int> values = new Dictionary<string, int>();
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void SetInt(string key, int value) => values[key] = value;
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) ? v : defaultValue;
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Image : Behaviour
    {
        public Color color = Color.white;
    }

    /// <summary>Values are held as set.</summary>
    public class Slider : Behaviour
    {
        public float value, maxValue;
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position, delta;
    }
}
