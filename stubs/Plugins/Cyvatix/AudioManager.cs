// Working replacement for the Cyvatix library: AudioManager, which keeps and logs the sounds it plays with the volume of
// their source type, or as muted (no audio device).
using System.Collections.Generic;
using Cyvatix.Core;
using UnityEngine;

namespace Cyvatix.Audio
{
    public class AudioManager : SingletonGlobal<AudioManager>
    {
        public enum TypesAudioSource { Sfx, Music }

        // Looping sounds by clip name until stopped; a one-shot sound ends at once.
        private readonly Dictionary<string, TypesAudioSource> playing = new Dictionary<string, TypesAudioSource>();
        private readonly Dictionary<TypesAudioSource, float> volumes = new Dictionary<TypesAudioSource, float> { { TypesAudioSource.Sfx, 1f }, { TypesAudioSource.Music, 1f } };

        public bool Mute;

        public void SetVolume(TypesAudioSource type, float volume)
        {
            volumes[type] = volume;
        }

        public void PlaySound(AudioClip clip, TypesAudioSource type = TypesAudioSource.Sfx, bool loop = false)
        {
            if (loop)
                playing[clip.name] = type;
            Debug.Log(string.Format("Audio: play {0} {1}{2} {3}", type.ToString().ToLower(), ShortName(clip), loop ? " (loop)" : "",
                Mute ? "muted" : "volume " + volumes[type]));
        }

        public void StopSound(AudioClip clip, float fade)
        {
            TypesAudioSource type;
            if (playing.TryGetValue(clip.name, out type))
            {
                playing.Remove(clip.name);
                Debug.Log(string.Format("Audio: stop {0} {1} (fade {2}s)", type.ToString().ToLower(), ShortName(clip), fade));
            }
        }

        public bool IsPlaying(AudioClip clip)
        {
            return playing.ContainsKey(clip.name);
        }

        private static string ShortName(AudioClip clip)
        {
            return clip.name.Substring(clip.name.LastIndexOf('/') + 1);
        }
    }
}
