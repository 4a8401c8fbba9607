// Stand-in for the Unity engine's audio mixer (UnityEngine.Audio), written for these scripts: named exposed parameters, no sound.
using System.Collections.Generic;

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> _parameters = new Dictionary<string, float>();

        /// <summary>A mixer exposing the given parameters, each at 0 dB.</summary>
        public AudioMixer(params string[] exposed)
        {
            foreach (string parameter in exposed) _parameters[parameter] = 0f;
        }

        public bool SetFloat(string name, float value)
        {
            if (!_parameters.ContainsKey(name)) return false;
            _parameters[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) => _parameters.TryGetValue(name, out value);
    }
}
