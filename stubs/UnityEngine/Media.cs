// A plain stand-in for Unity's camera, light, sound, UI image and post-processing, not the
// engine: nothing is drawn or heard; every Play and Stop is printed.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f, aspect = 16f / 9f;
        public static Camera main => Engine.objects.Where(o => o.tag == "MainCamera" && o.activeInHierarchy)
            .Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c is not null && c.enabled);

        // x and y in 0..1 on screen, z the depth in front of the camera.
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float h = MathF.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            return new Vector3(0.5f + p.x / (p.z * h * aspect) / 2, 0.5f + p.y / (p.z * h) / 2, p.z);
        }
    }

    public class Light : Behaviour
    {
        public float intensity = 1f;
    }

    public class AudioClip
    {
        public readonly string name;
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        bool playing;
        /// <summary>
        /// This stays true after Play until Stop, for as long as the source runs. In Unity it turns
        /// false on its own when a non-looping clip ends.
        /// </summary>
        public bool isPlaying => playing && Running;

        public void Play()
        {
            if (!Running) return;
            playing = true;
            Engine.Print($"play {gameObject.name}: {clip?.name}");
        }
        public void Stop()
        {
            playing = false;
            Engine.Print($"stop {gameObject.name}: {clip?.name}");
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour { }
}

namespace UnityEngine.Rendering.PostProcessing
{
    public class PostProcessVolume : Behaviour
    {
        public PostProcessProfile profile = new PostProcessProfile();
    }

    public class PostProcessProfile
    {
        readonly List<PostProcessEffectSettings> settings = new List<PostProcessEffectSettings>();
        public T AddSettings<T>() where T : PostProcessEffectSettings, new()
        {
            var s = new T();
            settings.Add(s);
            return s;
        }
        public bool TryGetSettings<T>(out T outSetting) where T : PostProcessEffectSettings
        {
            outSetting = settings.OfType<T>().FirstOrDefault();
            return outSetting is not null;
        }
    }

    public class PostProcessEffectSettings { }

    public class LensDistortion : PostProcessEffectSettings
    {
        public FloatParameter intensity = new FloatParameter();
    }

    public class FloatParameter
    {
        public float value;
        public bool overrideState;
        public void Override(float x)
        {
            overrideState = true;
            value = x;
        }
    }
}
