// Stand-in for Unity's audio: no sound comes out; what is played is written to the output log.
namespace UnityEngine {
    public enum AudioRolloffMode { Logarithmic, Linear, Custom }

    public sealed class AudioClip : Object {
        public float length { get; internal set; } = 1;
    }

    public sealed class AudioListener : Behaviour {
        public static float volume { get; set; } = 1;
    }

    public sealed class AudioSource : Behaviour {
        private float startedAt = float.NegativeInfinity;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float pitch { get; set; } = 1;
        public bool playOnAwake { get; set; } = true;
        public AudioRolloffMode rolloffMode { get; set; }
        public float spatialBlend { get; set; }
        public bool spatialize { get; set; }
        public float volume { get; set; } = 1;

        public bool isPlaying => clip != null && (loop ? startedAt >= 0 : Time.time < startedAt + clip.length);

        public void Play() {
            startedAt = Time.time;
            if (clip != null) { Engine.Show("sound: " + clip.name); }
        }

        public void PlayOneShot(AudioClip clip) {
            if (clip != null) { Engine.Show("sound: " + clip.name); }
        }

        public void Stop() => startedAt = float.NegativeInfinity;

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) {
            if (clip != null) { Engine.Show("sound: " + clip.name); }
        }
    }
}
