// Stand-in for the Unity engine's renderers, audio and animation components. Nothing is drawn or
// heard: they keep the state and the times that the scripts read.
using System;

namespace UnityEngine
{
    public class Material : Object
    {
        public Vector2 mainTextureOffset { get; set; }
    }

    public class Renderer : Component
    {
        Material instance;

        public bool enabled { get; set; } = true;
        // The renderer's own material, made on first use.
        public Material material
        {
            get { return instance ?? (instance = new Material()); }
            set { instance = value; }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
    }

    public class LineRenderer : Renderer
    {
        Vector3[] points = new Vector3[0];

        public void SetPositions(Vector3[] positions) { points = (Vector3[])positions.Clone(); }
    }

    // Plays its clip for the clip's length, or for ever while it loops; one-shots play beside it.
    public class AudioSource : Behaviour
    {
        float playedAt = -1;
        float oneShotsEnd;
        float level = 1;

        public AudioClip clip { get; set; }
        public float volume { get { return level; } set { level = Mathf.Clamp01(value); } }
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool isPlaying
        {
            get { return (playedAt >= 0 && clip != null && (loop || Time.time - playedAt < clip.length)) || Time.time < oneShotsEnd; }
        }

        public void Play() { playedAt = Time.time; }

        public void PlayOneShot(AudioClip oneShot)
        {
            if (oneShot != null) oneShotsEnd = Math.Max(oneShotsEnd, Time.time + oneShot.length);
        }

        public void Stop()
        {
            playedAt = -1;
            oneShotsEnd = 0;
        }

        void OnEnable()
        {
            if (playOnAwake && clip != null) Play();
        }

        void OnDisable() { Stop(); }
    }

    public class AnimationClip : Object
    {
    }

    public struct AnimatorStateInfo
    {
        public float normalizedTime { get; internal set; }
    }

    public struct AnimatorClipInfo
    {
        public AnimationClip clip { get; internal set; }
    }

    // Each state is one clip of one second: its normalized time grows by speed a second while the
    // animator is enabled, or follows playbackTime over what was recorded.
    public class Animator : Behaviour
    {
        string state = "Default";
        float time;
        float recordedFrom;
        bool recording;
        bool playback;

        public float speed { get; set; } = 1;
        public float playbackTime { get; set; }
        public float recorderStartTime { get; set; }
        public float recorderStopTime { get; private set; } = -1;

        public void Play(string stateName, int layer, float normalizedTime)
        {
            state = stateName;
            time = normalizedTime;
        }

        public void Update(float deltaTime)
        {
            if (playback)
            {
                time = recordedFrom + Mathf.Clamp(playbackTime, recorderStartTime, recorderStopTime);
                return;
            }
            time += deltaTime * speed;
            if (recording) recorderStopTime += deltaTime;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { normalizedTime = time }; }

        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            return new[] { new AnimatorClipInfo { clip = new AnimationClip { name = state } } };
        }

        public void Rebind() { time = 0; }

        public void StartRecording(int frameCount)
        {
            recording = true;
            recordedFrom = time;
            recorderStartTime = recorderStopTime = 0;
        }

        public void StopRecording() { recording = false; }
        public void StartPlayback() { playback = true; }
        public void StopPlayback() { playback = false; }

        void Update() { Update(Time.deltaTime); }
    }

    public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    // Plays its clip of one second once (Default, Once) or for ever (Loop, PingPong, ClampForever).
    public class Animation : Behaviour
    {
        float time = -1;

        public WrapMode wrapMode { get; set; }
        public bool playAutomatically { get; set; } = true;
        public bool isPlaying { get { return time >= 0; } }

        public bool Play()
        {
            time = 0;
            return true;
        }

        public void Stop() { time = -1; }

        void OnEnable()
        {
            if (playAutomatically) Play();
        }

        void Update()
        {
            if (time < 0) return;
            time += Time.deltaTime;
            if (time >= 1 && (wrapMode == WrapMode.Default || wrapMode == WrapMode.Once)) Stop();
        }
    }
}
