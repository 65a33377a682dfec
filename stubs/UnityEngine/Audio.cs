// Stand-in for Unity's sound types: AudioClip, AudioSource, and UnityEngine.Audio's AudioMixer and
// AudioMixerGroup. Nothing is heard. Not Unity: AudioSource.LastClip/LastVolume, the public
// constructors of AudioMixer and AudioMixerGroup (made in a Unity project as assets).
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        AudioClip()
        {
        }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            AudioClip clip = new AudioClip();
            clip.name = name;
            return clip;
        }
    }

    public sealed class AudioSource : Behaviour
    {
        // Not Unity: the clip and volume scale of the last PlayOneShot.
        public AudioClip LastClip { get; private set; }
        public float LastVolume { get; private set; }

        public void PlayOneShot(AudioClip clip)
        {
            PlayOneShot(clip, 1f);
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            LastClip = clip;
            LastVolume = volumeScale;
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> m_Floats = new Dictionary<string, float>();

        // Keeps the value; true as for an exposed parameter.
        public bool SetFloat(string name, float value)
        {
            m_Floats[name] = value;
            return true;
        }

        // False when the parameter was never set.
        public bool GetFloat(string name, out float value)
        {
            return m_Floats.TryGetValue(name, out value);
        }
    }

    public class AudioMixerGroup : Object
    {
        readonly AudioMixer m_AudioMixer;

        // Not Unity: a group of a new mixer of its own.
        public AudioMixerGroup()
        {
            m_AudioMixer = new AudioMixer();
        }

        public AudioMixer audioMixer { get { return m_AudioMixer; } }
    }
}
