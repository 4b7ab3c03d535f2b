// Stand-in for the Unity engine's renderers, audio and animation. Nothing is drawn or heard:
// these keep the state and times the scripts read.
using System;

namespace UnityEngine
{
    public class Material : Object
    {
        public Vector2 mainTextureOffset { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class Renderer : Component
    {
        Material instance;

        public bool enabled { get; set; } = true;
        public Material sharedMaterial { get; set; } = new Material();
        public int sortingOrder { get; set; }
        public Material material
        {
            get
            {
                if (instance == null)
                {
                    instance = new Material { mainTextureOffset = sharedMaterial.mainTextureOffset, color = sharedMaterial.color };
                }
                return instance;
            }
            set { instance = value; }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
    }

    public class LineRenderer : Renderer
    {
        public Vector3[] positions { get; private set; } = new Vector3[0];

        public void SetPositions(Vector3[] points) { positions = (Vector3[])points.Clone(); }
    }

    public class AudioListener : Behaviour
    {
    }

    public class AudioSource : Behaviour
    {
        float endsAt;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool isPlaying { get { return endsAt > Time.time || (loop && endsAt == float.MaxValue); } }

        public void Play()
        {
            endsAt = clip == null ? 0 : loop ? float.MaxValue : Time.time + clip.length;
        }

        public void PlayOneShot(AudioClip oneShot) { PlayOneShot(oneShot, 1); }
        public void PlayOneShot(AudioClip oneShot, float volumeScale)
        {
            if (oneShot != null && endsAt != float.MaxValue) endsAt = Math.Max(endsAt, Time.time + oneShot.length);
        }

        public void Stop() { endsAt = 0; }
        public void Pause() { endsAt = 0; }

        void OnEnable()
        {
            if (playOnAwake && clip != null) Play();
        }

        void OnDisable() { Stop(); }
    }

    public class AnimationClip : Object
    {
        public float length { get { return 1; } }
    }

    public struct AnimatorStateInfo
    {
        public float normalizedTime { get; internal set; }
        public float length { get { return 1; } }
    }

    public struct AnimatorClipInfo
    {
        public AnimationClip clip { get; internal set; }
    }

    // Each state is one clip of one second; normalized time grows with speed while enabled.
    public class Animator : Behaviour
    {
        public string state = "Default";
        float time;
        bool recording;
        bool playback;

        public float speed { get; set; } = 1;
        public float playbackTime { get; set; }
        public float recorderStartTime { get; set; }
        public float recorderStopTime { get; private set; }

        public void Play(string stateName) { Play(stateName, 0, 0); }
        public void Play(string stateName, int layer, float normalizedTime)
        {
            state = stateName;
            time = normalizedTime;
        }

        public void Update(float deltaTime)
        {
            if (playback)
            {
                time = Mathf.Clamp(playbackTime, recorderStartTime, recorderStopTime);
                return;
            }
            time += deltaTime * speed;
            if (recording) recorderStopTime = time;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { normalizedTime = time }; }
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex) { return new[] { new AnimatorClipInfo { clip = new AnimationClip { name = state } } }; }
        public void Rebind() { time = 0; }

        public void StartRecording(int frameCount)
        {
            recording = true;
            recorderStopTime = recorderStartTime = time;
        }

        public void StopRecording() { recording = false; }
        public void StartPlayback() { playback = true; }
        public void StopPlayback() { playback = false; }

        void Update()
        {
            Update(Time.deltaTime);
        }
    }

    public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8 }

    // Plays its clip of one second once (Default, Once) or for ever (Loop, PingPong).
    public class Animation : Behaviour
    {
        float started = -1;

        public WrapMode wrapMode { get; set; }
        public bool playAutomatically { get; set; } = true;
        public bool isPlaying
        {
            get { return started >= 0 && (wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong || Time.time - started < 1); }
        }

        public bool Play()
        {
            started = Time.time;
            return true;
        }

        public void Stop() { started = -1; }

        void OnEnable()
        {
            if (playAutomatically) Play();
        }
    }
}
