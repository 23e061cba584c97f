// Stand-in for the Unity engine's camera, sound, art and animation components. The renderer is
// not rebuilt: sprites are named blank placeholders. A sound that plays prints
// "sound: <clip name>", the phone's speaker.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// An orthographic camera filling the phone's screen.
    /// </summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public Color backgroundColor;

        public static Camera main
        {
            get
            {
                foreach (Camera cam in FindObjectsOfType<Camera>())
                {
                    if (cam.CompareTag("MainCamera"))
                    {
                        return cam;
                    }
                }
                return null;
            }
        }

        public float aspect { get { return (float)Screen.width / Screen.height; } }
        public int pixelHeight { get { return Screen.height; } }

        /// <summary>
        /// The camera's rotation is ignored here, while Unity maps the point through the camera's
        /// full transform.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 pos = transform.position;
            return new Vector3(
                pos.x + (p.x / Screen.width - 0.5f) * 2 * orthographicSize * aspect,
                pos.y + (p.y / Screen.height - 0.5f) * 2 * orthographicSize,
                pos.z + p.z);
        }
    }

    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class AudioClip : Object
    {
        public float length;

        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1;
        public float pitch = 1;
        public bool playOnAwake = true;
        [NonSerialized]
        bool playing;
        [NonSerialized]
        float endTime;

        /// <summary>
        /// True for the clip's length in unscaled time, or while it loops.
        /// </summary>
        public bool isPlaying
        {
            get { return playing && clip != null && (loop || Host.unscaledTime < endTime); }
        }

        public void Play()
        {
            if (clip == null)
            {
                return;
            }
            playing = true;
            // Pitch and volume change nothing here, so the clip always lasts its own length. In
            // Unity, pitch also changes how long the clip plays.
            endTime = Host.unscaledTime + clip.length;
            Console.WriteLine("sound: " + clip.name);
        }

        public void Stop()
        {
            playing = false;
        }

        internal override void Live(bool on)
        {
            if (on && playOnAwake)
            {
                Play();
            }
            else if (!on)
            {
                Stop();
            }
        }
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
    }

    public class ParticleSystem : Component
    {
        [NonSerialized]
        bool playing;

        public bool isPlaying { get { return playing; } }

        /// <summary>
        /// withChildren is ignored and no particles are emitted. isPlaying stays true until Stop is
        /// called, while Unity's non-looping system stops by itself.
        /// </summary>
        public void Play(bool withChildren = true)
        {
            playing = true;
        }

        public void Stop()
        {
            playing = false;
        }
    }

    public class AnimationEvent
    {
        public float time;
        public string functionName;
        public int intParameter;
    }

    public class AnimationClip : Object
    {
        public List<AnimationEvent> events = new List<AnimationEvent>();

        public void AddEvent(AnimationEvent e)
        {
            events.Add(e);
        }
    }

    /// <summary>
    /// Plays its clip from the start each time it is enabled, in unscaled time, sending each
    /// event by name to the scripts on its object.
    /// </summary>
    public class Animation : Behaviour
    {
        public AnimationClip clip;
        [NonSerialized]
        float startTime;
        [NonSerialized]
        int nextEvent;

        internal override void Live(bool on)
        {
            startTime = Host.unscaledTime;
            nextEvent = 0;
        }

        internal override void Tick()
        {
            List<AnimationEvent> events = clip.events;
            while (live && nextEvent < events.Count && events[nextEvent].time <= Host.unscaledTime - startTime)
            {
                AnimationEvent e = events[nextEvent++];
                foreach (MonoBehaviour mb in gameObject.GetComponents<MonoBehaviour>())
                {
                    Host.Send(mb, e.functionName, e.intParameter);
                    Host.Send(mb, e.functionName);
                }
            }
        }
    }
}
