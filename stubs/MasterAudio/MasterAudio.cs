// Stand-in for MasterAudio (DarkTonic.MasterAudio): nothing sounds; it keeps the playlist that plays and the last
// sounds played, so the host can show them.
using System.Collections.Generic;
using UnityEngine;

namespace DarkTonic.MasterAudio
{
    public static class MasterAudio
    {
        private const int KeptSounds = 10;
        private static readonly List<string> sounds = new List<string>();
        private static string playlist;

        // The name of the playlist that plays, or null when none does.
        public static string PlayingPlaylist
        {
            get { return playlist; }
        }

        // The last sounds played, oldest first.
        public static string[] LastSounds
        {
            get
            {
                lock (sounds)
                {
                    return sounds.ToArray();
                }
            }
        }

        public static void PlaySoundAndForget(string soundType)
        {
            lock (sounds)
            {
                sounds.Add(soundType);
                if (sounds.Count > KeptSounds)
                {
                    sounds.RemoveAt(0);
                }
            }
        }

        public static void PlaySound3DAtVector3AndForget(string soundType, Vector3 position)
        {
            PlaySoundAndForget(soundType);
        }

        public static void StartPlaylist(string playlistControllerName, string playlistName)
        {
            playlist = playlistName;
        }

        public static void StopPlaylist(string playlistControllerName)
        {
            playlist = null;
        }
    }
}
