using System;

namespace FeatureBuster.LiveTune
{
    /// <summary>
    /// The remotely tuned settings, read from the LiveTune settings JSON.
    /// </summary>
    [Serializable]
    public class TunableSettings
    {
        // The name of the quality choice AssetManager switches on.
        public string Quality_Name;
    }
}
