using System.Collections.Generic;
using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>A fresh engine with the example's assets and scenes, and the log it writes.</summary>
    public static class Play
    {
        static readonly List<(string text, LogType type)> _log = new List<(string, LogType)>();

        static Play()
        {
            Application.logMessageReceived += (text, stack, type) =>
            {
                lock (_log) _log.Add((text, type));
            };
        }

        public static string Data(string name) => Path.Combine(System.AppContext.BaseDirectory, "data", name);

        /// <summary>Clicks every 128 frames: a clip whose spectrum is full in every one of 64 bins.</summary>
        public static AudioClip Clicks(string name, float seconds)
        {
            float[] data = new float[(int)(seconds * 44100)];
            for (int i = 0; i < data.Length; i += 128) data[i] = 64;
            AudioClip clip = AudioClip.Create(name, data.Length, 1, 44100, false);
            clip.SetData(data, 0);
            return clip;
        }

        public static void Setup()
        {
            Scenes.Setup();
            // The game clears its pools before each scene change; a fresh engine starts the same way.
            TorvoNo.PoolManager.Clear();
            lock (_log) _log.Clear();
        }

        /// <summary>Loads the scene and runs its first frame, so every Start has run.</summary>
        public static void Load(string scene)
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene(scene);
            Host.Frame();
            Host.Frame();
        }

        public static List<string> Errors()
        {
            lock (_log) return _log.Where(l => l.type == LogType.Error).Select(l => l.text).ToList();
        }

        public static bool Logged(string text)
        {
            lock (_log) return _log.Any(l => l.text.Contains(text));
        }

        public static T Find<T>() where T : Component =>
            Host.Objects.Select(go => go.GetComponent<T>()).FirstOrDefault(c => c != null);

        public static GameObject Named(string name) => Host.Objects.FirstOrDefault(go => go.name == name);

        /// <summary>Runs frames until the condition holds, for work on another thread: at most 30 s of real time.</summary>
        public static bool UntilThreadDone(System.Func<bool> condition)
        {
            return System.Threading.SpinWait.SpinUntil(() =>
            {
                Host.Frame();
                System.Threading.Thread.Sleep(1);
                return condition();
            }, 30000);
        }

        /// <summary>Runs frames until the condition holds, at most that much game time.</summary>
        public static bool Until(System.Func<bool> condition, float seconds)
        {
            for (float t = 0; t < seconds; t += Host.Step)
            {
                if (condition()) return true;
                Host.Frame();
            }
            return condition();
        }
    }
}
