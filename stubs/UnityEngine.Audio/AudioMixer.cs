// Stand-in for Unity's audio: AudioMixer, keeping the values of its exposed parameters (nothing is mixed here).
using System.Collections.Generic;

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        private readonly Dictionary<string, float> parameters = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            parameters[name] = value;
            return true;
        }

        // False and 0 for a parameter never set.
        public bool GetFloat(string name, out float value)
        {
            return parameters.TryGetValue(name, out value);
        }
    }
}
