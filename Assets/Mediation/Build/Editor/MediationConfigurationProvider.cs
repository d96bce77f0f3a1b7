/*
 * Copies two analytics settings from a new MediationAnalyticsConfiguration into the Unity Services
 * configuration under fixed string keys each time that configuration is built.
 */
using Unity.Services.Core.Configuration.Editor;
using UnityEditor.Build;

namespace Unity.Services.Mediation.Build.Editor
{
    class MediationConfigurationProvider : IConfigurationProvider, IOrderedCallback
    {
        /// <inheritdoc cref="IOrderedCallback.callbackOrder"/>
        public int callbackOrder => 0;

        /// <inheritdoc cref="IConfigurationProvider.OnBuildingConfiguration" />
        public void OnBuildingConfiguration(ConfigurationBuilder builder)
        {
            var mediationAnalyticsConfiguration = new MediationAnalyticsConfiguration();

            // These key strings must match exactly the names the reading side looks up, so
            // renaming one here breaks that lookup.
            builder.AddConfigData("UnityAnalyticsDisabled", mediationAnalyticsConfiguration.UnityAnalyticsDisabled);
            builder.AddConfigData("UnityAnalyticsIncludeAdditionalParams", mediationAnalyticsConfiguration.UnityAnalyticsIncludeAdditionalParams);
        }
    }
}
