// Stand-in for the LiveTune remote settings service: the one call the game makes.
// It answers at once from a settings file in the data folder instead of a server.
using System;
using System.IO;
using UnityEngine;

namespace FeatureBuster.LiveTune
{
    public static class LiveTuneClient
    {
        /// <summary>
        /// Calls back with (settingsJson, isBaseline, segmentName): the text of
        /// persistentDataPath/livetune.json in the segment "local" when that file exists, else the
        /// baseline settings "{}".
        /// </summary>
        public static void RequestSettings(Action<string, bool, string> onSettingsReceived)
        {
            string path = Application.persistentDataPath + "/livetune.json";
            if (File.Exists(path))
            {
                Debug.Log("LiveTune: settings from " + path);
                onSettingsReceived(File.ReadAllText(path), false, "local");
            }
            else
            {
                Debug.Log("LiveTune: baseline settings");
                onSettingsReceived("{}", true, "baseline");
            }
        }
    }
}
