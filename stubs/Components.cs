// Stand-in for Unity's built-in components and assets: Animator and Animation (they remember what they were
// asked), Rigidbody, Renderer, Material, Collider, Collision, Camera, AudioSource and AudioClip, and the
// platform leaderboard behind Social.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public float speed = 1;

        /// <summary>What the game asked since the host last read it.</summary>
        public readonly List<string> calls = new List<string>();

        /// <summary>What a trigger's or state's clip does to the scene, as the host laid it out.</summary>
        public readonly Dictionary<string, Action> clips = new Dictionary<string, Action>();

        public void SetTrigger(string name) => Run("SetTrigger " + name, name);
        public void SetBool(string name, bool value) => calls.Add("SetBool " + name + " " + value);
        public void Play(string stateName) => Run("Play " + stateName, stateName);

        void Run(string call, string clip)
        {
            calls.Add(call);
            if (clips.TryGetValue(clip, out Action action)) action();
        }
    }

    public class Animation : Behaviour
    {
        public readonly List<string> calls = new List<string>();

        public bool Play()
        {
            calls.Add("Play");
            return true;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
    }

    public class Renderer : Component
    {
        public Material material;
    }

    public class Material : Object
    {
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    public class Collision
    {
        public Collision(GameObject other)
        {
            gameObject = other;
        }

        public GameObject gameObject { get; }
    }

    public class Camera : Behaviour
    {
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool mute;
        public float volume = 1;

        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;

        /// <summary>The host hears an effect unless the source is muted.</summary>
        public void PlayOneShot(AudioClip effect)
        {
            if (!mute) Host.Sounds.Add(effect.name);
        }
    }

    public static class Social
    {
        public static void ShowLeaderboardUI() => Debug.Log("Leaderboard shown (stand-in)");
    }
}
