// A stand-in for the XNA Framework 4.0, which no package registry serves for net48 under Mono.
// The types in this file are plain: sound effects, XACT cues and categories keep their play state,
// volume and 3D settings and make no sound.
using System;
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.Audio
{
    public enum SoundState { Playing, Paused, Stopped }

    public enum AudioStopOptions { AsAuthored, Immediate }

    public class AudioListener
    {
        public Vector3 Position { get; set; }
    }

    public class AudioEmitter
    {
        public Vector3 Position { get; set; }
    }

    public class SoundEffect
    {
        static float masterVolume = 1f;

        internal SoundEffect() { }

        // Volume of every sound effect, 0..1.
        public static float MasterVolume
        {
            get => masterVolume;
            set => masterVolume = value >= 0 && value <= 1 ? value : throw new ArgumentOutOfRangeException(nameof(value));
        }

        public bool Play() => true;

        public SoundEffectInstance CreateInstance() => new SoundEffectInstance();
    }

    public class SoundEffectInstance : IDisposable
    {
        float pitch;

        internal SoundEffectInstance() { }

        public SoundState State { get; private set; } = SoundState.Stopped;
        public bool IsLooped { get; set; }

        // -1 (an octave down) .. 1 (an octave up).
        public float Pitch
        {
            get => pitch;
            set => pitch = value >= -1 && value <= 1 ? value : throw new ArgumentOutOfRangeException(nameof(value));
        }

        public void Play() => State = SoundState.Playing;
        public void Stop() => State = SoundState.Stopped;
        public void Dispose() => Stop();

        public void Apply3D(AudioListener listener, AudioEmitter emitter)
        {
            if (listener == null) throw new ArgumentNullException(nameof(listener));
            if (emitter == null) throw new ArgumentNullException(nameof(emitter));
        }
    }

    // Does not read the settings file. It remembers the cues its sound banks hand out, so that a
    // category can stop them.
    public class AudioEngine
    {
        readonly Dictionary<string, AudioCategory> categories = new Dictionary<string, AudioCategory>();
        readonly List<WeakReference<Cue>> cues = new List<WeakReference<Cue>>();

        public AudioEngine(string settingsFile)
        {
            if (settingsFile == null) throw new ArgumentNullException(nameof(settingsFile));
        }

        public AudioCategory GetCategory(string name)
        {
            if (name == null) throw new ArgumentNullException(nameof(name));
            if (!categories.TryGetValue(name, out AudioCategory category)) categories[name] = category = new AudioCategory(this);
            return category;
        }

        internal void Add(Cue cue)
        {
            cues.RemoveAll(r => !r.TryGetTarget(out _));
            cues.Add(new WeakReference<Cue>(cue));
        }

        internal void StopAll(AudioStopOptions options)
        {
            foreach (WeakReference<Cue> r in cues)
                if (r.TryGetTarget(out Cue cue)) cue.Stop(options);
        }
    }

    public class AudioCategory
    {
        readonly AudioEngine engine;
        float volume = 1f;

        internal AudioCategory(AudioEngine engine) { this.engine = engine; }

        public void SetVolume(float volume) => this.volume = volume >= 0 ? volume : throw new ArgumentOutOfRangeException(nameof(volume));

        // Stops every cue the engine's sound banks have handed out.
        public void Stop(AudioStopOptions options) => engine.StopAll(options);
    }

    // Does not read the bank file; every cue name is answered with a new, silent cue.
    public class SoundBank
    {
        readonly AudioEngine engine;

        public SoundBank(AudioEngine audioEngine, string filename)
        {
            engine = audioEngine ?? throw new ArgumentNullException(nameof(audioEngine));
            if (filename == null) throw new ArgumentNullException(nameof(filename));
        }

        public Cue GetCue(string name)
        {
            if (name == null) throw new ArgumentNullException(nameof(name));
            Cue cue = new Cue();
            engine.Add(cue);
            return cue;
        }
    }

    public class Cue
    {
        public bool IsPlaying { get; private set; }

        public void Play() => IsPlaying = true;
        public void Stop(AudioStopOptions options) => IsPlaying = false;

        public void Apply3D(AudioListener listener, AudioEmitter emitter)
        {
            if (listener == null) throw new ArgumentNullException(nameof(listener));
            if (emitter == null) throw new ArgumentNullException(nameof(emitter));
        }
    }
}
