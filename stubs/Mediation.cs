// Stand-in for MediationAnalyticsConfiguration, the settings object of the ad-mediation SDK
// (Unity.Services.Mediation) that the mediation build step reads. It is NOT the SDK's class and
// rebuilds none of the SDK: it only reads the two analytics flags from a plain settings file of
// this project, the JSON file named by the environment variable MEDIATION_SETTINGS, or
// "mediation-settings.json" in the current directory, e.g.
// { "UnityAnalyticsDisabled": true, "UnityAnalyticsIncludeAdditionalParams": false }.
// A missing file or a missing flag reads as false.
using System;
using System.IO;
using System.Text.Json;

namespace Unity.Services.Mediation.Build.Editor
{
    public class MediationAnalyticsConfiguration
    {
        public MediationAnalyticsConfiguration()
        {
            string path = Environment.GetEnvironmentVariable("MEDIATION_SETTINGS");
            if (string.IsNullOrEmpty(path)) path = "mediation-settings.json";
            if (!File.Exists(path)) return;
            using JsonDocument settings = JsonDocument.Parse(File.ReadAllText(path));
            UnityAnalyticsDisabled = settings.RootElement.TryGetProperty("UnityAnalyticsDisabled", out JsonElement d) && d.GetBoolean();
            UnityAnalyticsIncludeAdditionalParams = settings.RootElement.TryGetProperty("UnityAnalyticsIncludeAdditionalParams", out JsonElement p) && p.GetBoolean();
        }

        public bool UnityAnalyticsDisabled { get; }
        public bool UnityAnalyticsIncludeAdditionalParams { get; }
    }
}
