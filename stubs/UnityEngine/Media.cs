// Stand-in for Unity's animation, sound and particles: Animator keeps its parameters and the state last played,
// AudioSource records what it plays, AudioMixer keeps its floats, ParticleSystem keeps its state and reports
// the collisions that the host makes (Collide).
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length = 1f;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public Audio.AudioMixerGroup outputAudioMixerGroup;
        /// <summary>Every clip this source played, in order.</summary>
        public readonly List<AudioClip> played = new List<AudioClip>();
        bool playing;
        public bool isPlaying => playing;
        /// <summary>
        /// isPlaying stays true until Stop, even after the clip's length has passed. In Unity it
        /// turns false once a non-looping clip ends.
        /// </summary>
        public void Play() { playing = true; played.Add(clip); }
        public void PlayOneShot(AudioClip c) { played.Add(c); }
        /// <summary>
        /// volumeScale is ignored here. Unity scales the one-shot's volume by it.
        /// </summary>
        public void PlayOneShot(AudioClip c, float volumeScale) { played.Add(c); }
        public void Stop() { playing = false; }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
    }

    public struct AnimatorStateInfo
    {
        internal string state;
        public bool IsName(string name) => state == name;
    }


    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        /// <summary>The state last played.</summary>
        public string state = "";
        public float speed = 1f;
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public bool GetBool(string name) => parameters.TryGetValue(name, out object v) && v is bool b && b;
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public float GetFloat(string name) => parameters.TryGetValue(name, out object v) && v is float f ? f : 0f;
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public int GetInteger(string name) => parameters.TryGetValue(name, out object v) && v is int i ? i : 0;
        public void SetTrigger(string name) { parameters[name] = "trigger"; }
        public void ResetTrigger(string name) { parameters.Remove(name); }
        /// <summary>True where SetTrigger was called and not reset.</summary>
        public bool IsTriggered(string name) => parameters.TryGetValue(name, out object v) && (v as string) == "trigger";
        public void Play(string stateName) { state = stateName; }
        public void Play(int stateNameHash) { state = stateNameHash.ToString(); }
        /// <summary>
        /// These overloads ignore layer and normalizedTime and keep one state for all layers. Unity
        /// plays per layer and starts at the given normalized time.
        /// </summary>
        public void Play(string stateName, int layer) { state = stateName; }
        public void Play(string stateName, int layer, float normalizedTime) { state = stateName; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) => new AnimatorStateInfo { state = state };
    }

    public struct ParticleCollisionEvent
    {
        public Vector3 intersection, normal, velocity;
        public Component colliderComponent;
    }

    public class ParticleSystem : Component
    {
        bool playing;
        public bool isPlaying => playing;
        public void Play() { playing = true; }
        public void Stop() { playing = false; }
        public void Clear() { }
        internal readonly List<ParticleCollisionEvent> collisions = new List<ParticleCollisionEvent>();

        /// <summary>Host: particles of this system hit other's collider at the given points; the system's object then
        /// gets OnParticleCollision(other), as in Unity.</summary>
        public void Collide(GameObject other, params Vector3[] points)
        {
            collisions.Clear();
            foreach (Vector3 p in points) collisions.Add(new ParticleCollisionEvent { intersection = p, colliderComponent = other.GetComponent<Collider2D>() });
            gameObject.SendMessage("OnParticleCollision", other, SendMessageOptions.DontRequireReceiver);
            collisions.Clear();
        }
    }

    public static class ParticlePhysicsExtensions
    {
        public static int GetCollisionEvents(this ParticleSystem ps, GameObject go, List<ParticleCollisionEvent> events)
        {
            events.Clear();
            events.AddRange(ps.collisions);
            return events.Count;
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object { }

    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public bool SetFloat(string name, float value) { floats[name] = value; return true; }
        public bool GetFloat(string name, out float value) => floats.TryGetValue(name, out value);
    }
}
