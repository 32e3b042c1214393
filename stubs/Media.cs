// Stand-in for the Unity engine: animation, particles, materials and sound. Nothing renders or
// sounds; each keeps what was asked of it, so that a run or a test can read it back.
using System.Collections.Generic;

namespace UnityEngine
{
    public class RuntimeAnimatorController : Object { }

    public class AudioClip : Object { }

    public class Sprite : Object { }

    public class Material : Object
    {
        public Vector2 mainTextureOffset;
    }

    public class Renderer : Component
    {
        public Material material = new Material();
    }

    public class Animator : Component
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        readonly Dictionary<int, float> layerWeights = new Dictionary<int, float>();

        public RuntimeAnimatorController runtimeAnimatorController;

        // The state last played, and every trigger set, in order.
        public string state;
        public readonly List<string> triggers = new List<string>();

        public void Play(string stateName) => state = stateName;
        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetInteger(string name, int value) => parameters[name] = value;
        public void SetTrigger(string name) => triggers.Add(name);
        public void SetLayerWeight(int layerIndex, float weight) => layerWeights[layerIndex] = weight;

        public bool GetBool(string name) => parameters.TryGetValue(name, out var value) && (bool)value;
        public int GetInteger(string name) => parameters.TryGetValue(name, out var value) ? (int)value : 0;
        public float GetLayerWeight(int layerIndex) => layerWeights.TryGetValue(layerIndex, out var weight) ? weight : 0;
    }

    public class Animation : Component
    {
        // Every clip played, in order; Play() plays the default clip.
        public readonly List<string> played = new List<string>();

        public void Play() => Play("Default");
        public void Play(string animation) => played.Add(animation);
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play(bool withChildren = true) => Set(true, withChildren);
        public void Stop(bool withChildren = true) => Set(false, withChildren);

        // No particles are simulated, so there are none to clear.
        public void Clear(bool withChildren = true) { }

        void Set(bool playing, bool withChildren)
        {
            foreach (var system in withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this })
                system.isPlaying = playing;
        }
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool loop;

        // Every clip played, in order.
        public readonly List<AudioClip> played = new List<AudioClip>();

        public void PlayDelayed(float delay) => played.Add(clip);
        public void PlayOneShot(AudioClip clip) => played.Add(clip);
    }
}
