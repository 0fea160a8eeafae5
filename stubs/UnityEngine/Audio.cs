// Stand-in for the Unity engine: clips, sources on a frame-driven clock, and loading an .mp3 file.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum AudioType
    {
        UNKNOWN = 0,
        MPEG = 13,
        OGGVORBIS = 14,
        WAV = 20,
    }

    public enum FFTWindow
    {
        Rectangular,
        Triangle,
        Hamming,
        Hanning,
        Blackman,
        BlackmanHarris,
    }

    /// <summary>Interleaved float samples; samples counts frames.</summary>
    public sealed class AudioClip : Object
    {
        float[] _data;

        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }
        public float length => (float)samples / frequency;

        /// <summary>
        /// The stream argument is ignored here, so every clip is a plain sample buffer held in
        /// full, whereas in Unity it selects a streamed clip.
        /// </summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip
            {
                name = name,
                samples = lengthSamples,
                channels = channels,
                frequency = frequency,
                _data = new float[lengthSamples * channels],
            };
        }

        public bool SetData(float[] data, int offsetSamples)
        {
            int start = offsetSamples * channels;
            Array.Copy(data, 0, _data, start, Math.Min(data.Length, _data.Length - start));
            return true;
        }

        public bool GetData(float[] data, int offsetSamples)
        {
            int start = offsetSamples * channels;
            if (start < 0 || start > _data.Length)
            {
                return false;
            }
            Array.Copy(_data, start, data, 0, Math.Min(data.Length, _data.Length - start));
            return true;
        }

        internal float Sample(int frame, int channel) =>
            frame < 0 || frame >= samples ? 0 : _data[frame * channels + Math.Min(channel, channels - 1)];
    }

    public class AudioSource : Behaviour
    {
        internal static readonly List<AudioSource> Playing = new List<AudioSource>();

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get; set; } = 1;
        public float pitch { get; set; } = 1;
        public bool mute { get; set; }
        public float time { get; set; }
        public bool isPlaying { get; private set; }

        public void Play()
        {
            if (clip == null) return;
            isPlaying = true;
            if (!Playing.Contains(this)) Playing.Add(this);
        }

        public void Pause() => isPlaying = false;

        public void Stop()
        {
            isPlaying = false;
            time = 0;
        }

        internal static void Advance(float delta)
        {
            foreach (AudioSource source in Playing.ToArray())
            {
                if (source == null || source.clip == null)
                {
                    Playing.Remove(source);
                    continue;
                }
                if (!source.isPlaying) continue;
                source.time += delta * source.pitch;
                if (source.time >= source.clip.length)
                {
                    if (source.loop)
                    {
                        source.time %= source.clip.length;
                    }
                    else
                    {
                        source.Stop();
                    }
                }
            }
        }

        /// <summary>
        /// Magnitudes of a plain DFT over 2 * samples.Length frames of the clip from the play
        /// position, bins from 0 up to half the sampling rate, scaled so a full-scale sine gives 1.
        /// </summary>
        public void GetSpectrumData(float[] samples, int channel, FFTWindow window)
        {
            // Unity rejects array lengths that are not a power of two from 64 to 8192 and reads
            // what the source is actually outputting. This stub accepts any length and reads the
            // clip at the play position whether or not it is playing, ignoring volume and mute.
            Array.Clear(samples, 0, samples.Length);
            if (clip == null) return;
            int n = samples.Length * 2;
            int start = (int)(time * clip.frequency);
            double[] frame = new double[n];
            for (int i = 0; i < n; i++)
            {
                frame[i] = clip.Sample(start + i, channel) * Window(window, i, n);
            }
            for (int k = 0; k < samples.Length; k++)
            {
                double re = 0, im = 0;
                for (int i = 0; i < n; i++)
                {
                    double angle = 2 * Math.PI * k * i / n;
                    re += frame[i] * Math.Cos(angle);
                    im -= frame[i] * Math.Sin(angle);
                }
                samples[k] = (float)(2 * Math.Sqrt(re * re + im * im) / n);
            }
        }

        static double Window(FFTWindow window, int i, int n)
        {
            double x = 2 * Math.PI * i / (n - 1);
            switch (window)
            {
                case FFTWindow.Triangle: return 1 - Math.Abs((i - (n - 1) / 2.0) / ((n - 1) / 2.0));
                case FFTWindow.Hamming: return 0.54 - 0.46 * Math.Cos(x);
                case FFTWindow.Hanning: return 0.5 - 0.5 * Math.Cos(x);
                case FFTWindow.Blackman: return 0.42 - 0.5 * Math.Cos(x) + 0.08 * Math.Cos(2 * x);
                case FFTWindow.BlackmanHarris: return 0.35875 - 0.48829 * Math.Cos(x) + 0.14128 * Math.Cos(2 * x) - 0.01168 * Math.Cos(3 * x);
                default: return 1;
            }
        }

        /// <summary>Plays on a temporary object at the point, destroyed when the clip ends.</summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            GameObject go = new GameObject("One shot audio");
            go.transform.position = position;
            AudioSource source = go.AddComponent<AudioSource>();
            source.clip = clip;
            source.Play();
            Destroy(go, clip.length);
        }
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
    }

    public sealed class DownloadHandlerAudioClip : DownloadHandler
    {
        public AudioClip audioClip { get; internal set; }

        public static AudioClip GetContent(UnityWebRequest www) => ((DownloadHandlerAudioClip)www.downloadHandler).audioClip;
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
    }

    public class UnityWebRequest : IDisposable
    {
        public string url { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public bool isNetworkError { get; private set; }
        public string error { get; private set; }

        /// <summary>Only file:// addresses of .mp3 files, decoded with NLayer when sent.</summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            // Unlike Unity, where the request completes over later frames, the file is read and
            // decoded before this returns. The operation therefore comes back already done, and a
            // coroutine that yields it resumes on the next frame.
            string path = url.StartsWith("file://") ? url.Substring("file://".Length) : url;
            try
            {
                List<float> data = new List<float>();
                int channels;
                int rate;
                using (NLayer.MpegFile mpeg = new NLayer.MpegFile(path))
                {
                    channels = mpeg.Channels;
                    rate = mpeg.SampleRate;
                    float[] buffer = new float[4096 * channels];
                    int read;
                    while ((read = mpeg.ReadSamples(buffer, 0, buffer.Length)) > 0)
                    {
                        data.AddRange(new ArraySegment<float>(buffer, 0, read));
                    }
                }
                if (data.Count == 0)
                {
                    throw new InvalidDataException("no MPEG audio frames");
                }
                AudioClip clip = AudioClip.Create(Path.GetFileNameWithoutExtension(path), data.Count / channels, channels, rate, false);
                clip.SetData(data.ToArray(), 0);
                ((DownloadHandlerAudioClip)downloadHandler).audioClip = clip;
            }
            catch (Exception e)
            {
                isNetworkError = true;
                error = "Cannot read " + path + ": " + e.Message;
            }
            return new UnityWebRequestAsyncOperation { webRequest = this, isDone = true };
        }

        /// <summary>
        /// Does nothing here, whereas Unity frees the request's native resources.
        /// </summary>
        public void Dispose() { }
    }

    public static class UnityWebRequestMultimedia
    {
        /// <summary>
        /// The audioType argument is ignored and every file is decoded as MPEG, whereas Unity uses
        /// it to pick the decoder.
        /// </summary>
        public static UnityWebRequest GetAudioClip(string uri, AudioType audioType) =>
            new UnityWebRequest { url = uri, downloadHandler = new DownloadHandlerAudioClip() };
    }
}
