// Stand-in for Eazy Sound Manager: the audio device. Nothing is heard here; it keeps what plays, by
// id, and a clip ends once its length of game time has passed or it is stopped.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace EazyTools.SoundManager
{
    public class Audio
    {
        public AudioClip clip;
        internal bool isMusic;
        internal float end;
        public bool IsPlaying => Time.time < end;
    }

    public static class SoundManager
    {
        internal static readonly List<Audio> audios = new List<Audio>();

        /// <summary>The stand-in's own: what plays now, for the screen line.</summary>
        public static IEnumerable<Audio> Playing => audios.Where(a => a.IsPlaying);

        public static int PlayMusic(AudioClip clip, float volume, bool loop, bool persist, float fadeInSeconds, float fadeOutSeconds) => Play(clip, true, loop);

        public static int PlaySound(AudioClip clip, float volume) => Play(clip, false, false);

        static int Play(AudioClip clip, bool isMusic, bool loop)
        {
            audios.Add(new Audio { clip = clip, isMusic = isMusic, end = loop ? float.MaxValue : Time.time + clip.length });
            return audios.Count - 1;
        }

        public static Audio GetAudio(int audioID) => audioID >= 0 && audioID < audios.Count ? audios[audioID] : null;

        public static void StopAll(float fadeOutSeconds) => Stop(audios);

        public static void StopAllMusic(float fadeOutSeconds) => Stop(audios.Where(a => a.isMusic));

        static void Stop(IEnumerable<Audio> playing)
        {
            foreach (var audio in playing.Where(a => a.IsPlaying)) audio.end = Time.time;
        }
    }
}
