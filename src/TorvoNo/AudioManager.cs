/*
 * Plays music and sound through two pools of AudioSource components on one singleton object,
 * reached through static methods that go through Instance. Play takes an idle source from the
 * pool, loads the clip from Resources by the path in the Resdef.Audio table, and returns the
 * playing source. Pause and resume find a source by clip name and record paused sources in a set
 * so that idle reuse skips them. Mute flags block new playback, while volume and mute calls change
 * only the sources already in a pool. Pool selection and growth happen under a static lock.
 */
namespace TorvoNo
{
    using System.Collections.Generic;
    using Resdef;
    using ClipType = Resdef.Audio.ClipType;
    using UnityEngine;

    public class AudioManager : SingletonMonoBehaviour<AudioManager>
    {
        /// <summary>
        /// Chooses which of the two pools and which mute flag a call uses.
        /// </summary>
        private enum AudioType
        {
            Music,
            Sound
        }

        /// <summary>
        /// Once a pool holds this many sources, a request with no idle source takes over the source
        /// in slot 19 instead of adding one.
        /// </summary>
        private const int MaxAudioAllow = 20;

        private readonly List<AudioSource> _musicList = new List<AudioSource>();
        private readonly List<AudioSource> _soundList = new List<AudioSource>();
        /// <summary>
        /// A paused source reports isPlaying as false, so this set keeps it from being handed out
        /// as idle.
        /// </summary>
        private readonly HashSet<AudioSource> _pausedSet = new HashSet<AudioSource>();

        private static readonly object Syslock = new object();

        /// <summary>
        /// Setting these directly only blocks or allows new plays; SetMusicMute and SetSoundMute
        /// also mute the existing sources.
        /// </summary>
        public bool MusicMute { get; set; }

        public bool SoundMute { get; set; }

        /// <summary>
        /// Clears both flags without unmuting sources already in the pools.
        /// </summary>
        public void Init()
        {
            SoundMute = false;
            MusicMute = false;
        }

        /// <summary>
        /// Affects only sources already pooled, and Play sets its own volume argument (1.0 by
        /// default), which replaces this value on the source it starts.
        /// </summary>
        private static void SetVolume(AudioType audioType, float volume)
        {
            var audioList = GetAudioList(audioType);
            foreach (var audio in audioList)
            {
                if (audio != null)
                {
                    audio.volume = volume;
                }
            }
        }

        public static void SetMusicVolume(float volume)
        {
            SetVolume(AudioType.Music, volume);
        }

        public static void SetSoundVolume(float volume)
        {
            SetVolume(AudioType.Sound, volume);
        }

        /// <summary>
        /// The stored mute flag is updated even when the pool has no source yet, so later Play
        /// calls are blocked.
        /// </summary>
        private static void SetMute(AudioType audioType, bool mute)
        {
            var audioList = GetAudioList(audioType);
            foreach (var audio in audioList)
            {
                if (audio != null)
                {
                    audio.mute = mute;
                }
            }
            if (audioType == AudioType.Music)
            {
                Instance.MusicMute = mute;
            }
            else if (audioType == AudioType.Sound)
            {
                Instance.SoundMute = mute;
            }
        }

        public static void SetMusicMute(bool mute)
        {
            SetMute(AudioType.Music, mute);
        }

        public static void SetSoundMute(bool mute)
        {
            SetMute(AudioType.Sound, mute);
        }

        /// <summary>
        /// Relies on the table's Name equalling the name of the clip loaded from its Path. When
        /// several sources hold that clip, the first in the pool is used.
        /// </summary>
        private static AudioSource GetAudioSource(AudioType audioType, ClipType clipType)
        {
            var audioList = GetAudioList(audioType);
            foreach (var audioSource in audioList)
            {
                // Matches by clip name and returns the first match; a source with no clip is passed.
                if (audioSource != null && audioSource.clip != null && audioSource.clip.name == Audio.Audios[(int) clipType].Name)
                {
                    return audioSource;
                }
            }
            return null;
        }

        /// <summary>
        /// Pausing and resuming ignore the mute flags. When no pooled source holds the clip, an
        /// error is logged and nothing else happens.
        /// </summary>
        private static void Pause(AudioType audioType, ClipType clipType, bool pause)
        {
            var audioSource = GetAudioSource(audioType, clipType);
            if (null == audioSource)
            {
                Debug.LogError("can not find music:" + clipType);
                return;
            }
            if (pause)
            {
                audioSource.Pause();
                Instance._pausedSet.Add(audioSource);
            }
            else
            {
                audioSource.Play();
                Instance._pausedSet.Remove(audioSource);
            }
        }

        public static void PauseMusic(ClipType clipType, bool pause)
        {
            Pause(AudioType.Music, clipType, pause);
        }

        public static void PauseSound(ClipType clipType, bool pause)
        {
            Pause(AudioType.Sound, clipType, pause);
        }

        /// <summary>
        /// PlayClipAtPoint plays on a temporary object of Unity's own, so this sound stays outside
        /// the pools and cannot be paused or have its volume set through this class.
        /// </summary>
        private static void PlayAtPoint(AudioType audioType, ClipType clipType, Vector3 position)
        {
            if(IsMute(audioType))
            {
                return;
            }
            var clipName = Audio.Audios[(int) clipType].Path;
            var audioClip = Resources.Load(clipName, typeof(AudioClip)) as AudioClip;
            if (null == audioClip)
            {
                Debug.LogError("Audio resources doesn't exist:" + clipName);
                return;
            }
            AudioSource.PlayClipAtPoint(audioClip, position);
        }

        public static void PlayMusicAtPoint(ClipType clipType, Vector3 position)
        {
            PlayAtPoint(AudioType.Music, clipType, position);
        }

        public static void PlaySoundAtPoint(ClipType clipType, Vector3 position)
        {
            PlayAtPoint(AudioType.Sound, clipType, position);
        }

        private static bool IsMute(AudioType audioType)
        {
            if ((audioType == AudioType.Music && Instance.MusicMute) ||
                (audioType == AudioType.Sound && Instance.SoundMute))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The mute check comes before taking a source, so a muted call uses no slot. A null return
        /// means muted, no source, or no clip, and callers must allow for it. If the load fails,
        /// the source already taken stays pooled and unplayed.
        /// </summary>
        private static AudioSource Play(AudioType audioType, ClipType clipType, bool loop = false, float volume = 1.0f, float pitch = 1.0f)
        {
            if (IsMute(audioType))
            {
                return null;
            }
            var audioSource = GetIdleAudioSource(audioType);

            if (null == audioSource)
            {
                Debug.LogError("Can not get idle audiosources");
                return null;
            }

            var clip = Resources.Load<AudioClip>(Audio.Audios[(int) clipType].Path);
            if (null == clip)
            {
                Debug.LogError("Can not load audioClip:" + clipType);
                return null;
            }

            audioSource.clip = clip;
            audioSource.loop = loop;
            audioSource.volume = volume;
            audioSource.pitch = pitch;
            audioSource.Play();
            return audioSource;
        }
        
        /// <summary>
        /// Same as the overload above, but with a clip the caller already holds, so nothing is
        /// loaded.
        /// </summary>
        private static AudioSource Play(AudioType audioType, AudioClip clip, bool loop = false, float volume = 1.0f, float pitch = 1.0f)
        {
            if (IsMute(audioType))
            {
                return null;
            }
            var audioSource = GetIdleAudioSource(audioType);

            if (null == audioSource)
            {
                Debug.LogError("Can not get idle audiosources");
                return null;
            }

            audioSource.clip = clip;
            audioSource.loop = loop;
            audioSource.volume = volume;
            audioSource.pitch = pitch;
            audioSource.Play();
            return audioSource;
        }

        public static AudioSource PlayMusic(ClipType clipType, bool loop = false, float volume = 1.0f, float pitch = 1.0f)
        {
            return Play(AudioType.Music, clipType, loop, volume, pitch);
        }

        public static AudioSource PlaySound(ClipType clipType, bool loop = false, float volume = 1.0f, float pitch = 1.0f)
        {
            return Play(AudioType.Sound, clipType, loop, volume, pitch);
        }
        
        public static AudioSource PlayMusic(AudioClip clip, bool loop = false, float volume = 1.0f, float pitch = 1.0f)
        {
            return Play(AudioType.Music, clip, loop, volume, pitch);
        }

        public static AudioSource PlaySound(AudioClip clip, bool loop = false, float volume = 1.0f, float pitch = 1.0f)
        {
            return Play(AudioType.Sound, clip, loop, volume, pitch);
        }

        private static List<AudioSource> GetAudioList(AudioType audioType)
        {
            return audioType == AudioType.Music ? Instance._musicList : Instance._soundList;
        }

        /// <summary>
        /// Reuses any stopped source first; a paused one is kept for its resume. When the pool is
        /// full, the one in the last slot is stopped and taken over, cutting off whatever it was
        /// playing.
        /// </summary>
        private static AudioSource GetIdleAudioSource(AudioType audioType)
        {
            lock (Syslock)
            {
                var audioSources = GetAudioList(audioType);
                foreach (var source in audioSources)
                {
                    // Unity's overloaded null check also passes over entries whose component has
                    // been destroyed.
                    if (null != source && !source.isPlaying && !Instance._pausedSet.Contains(source))
                    {
                        return
                            source;
                    }
                }

                if (audioSources.Count >= MaxAudioAllow)
                {
                    var index = MaxAudioAllow - 1;
                    var audioSource = audioSources[index];
                    if (audioSource != null)
                    {
                        // Stopping it cuts off its sound, and it is removed from the paused set so
                        // its old pause no longer applies.
                        audioSource.Stop();
                        Instance._pausedSet.Remove(audioSource);
                        return audioSource;
                    }
                }

                // The pool grows when it is below the limit, or when slot 19 holds null.
                var audio = CorrespondingGameObject.AddComponent<AudioSource>();
                audioSources.Add(audio);
                return audio;
            }
        }

        /// <summary>
        /// Loads a clip without playing it; the result can be passed to the PlayMusic or PlaySound
        /// overloads that take an AudioClip.
        /// </summary>
        public static AudioClip LoadClip(ClipType clipType)
        {
            var clip = Resources.Load<AudioClip>(Audio.Audios[(int) clipType].Path);
            if (null == clip)
            {
                Debug.LogError("Can not load audioClip:" + clipType);
                return null;
            }
            return clip;
        }
    }
}
