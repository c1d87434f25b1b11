// A stand-in for the XNA Framework 4.0, which no package registry serves for net48 under Mono.
// The types in this file are plain: the media player keeps its state and the song it was given
// and plays no sound.
using System;

namespace Microsoft.Xna.Framework.Media
{
    public enum MediaState { Stopped, Playing, Paused }

    public sealed class Song
    {
        internal Song() { }

        public static bool operator ==(Song a, Song b) => ReferenceEquals(a, b);
        public static bool operator !=(Song a, Song b) => !ReferenceEquals(a, b);
        public override bool Equals(object obj) => ReferenceEquals(this, obj);
        public override int GetHashCode() => base.GetHashCode();
    }

    public static class MediaPlayer
    {
        static Song song;

        public static MediaState State { get; private set; } = MediaState.Stopped;
        public static bool IsRepeating { get; set; }

        public static void Play(Song song)
        {
            MediaPlayer.song = song ?? throw new ArgumentNullException(nameof(song));
            State = MediaState.Playing;
        }

        public static void Stop() => State = MediaState.Stopped;

        public static void Pause()
        {
            if (State == MediaState.Playing) State = MediaState.Paused;
        }

        public static void Resume()
        {
            if (State == MediaState.Paused) State = MediaState.Playing;
        }
    }
}
