/*
 * Checks that EditorBuild.Run reads the JSON settings file named by the MEDIATION_SETTINGS
 * environment variable and prints both analytics flags as "name = value" lines to the given
 * writer. The two cases flip each flag, so a value that is printed without being read from the
 * file fails one of them.
 */
using System;
using System.IO;
using Xunit;

public class EditorBuildTests
{
    [Theory]
    [InlineData(true, false)]
    [InlineData(false, true)]
    public void ConfigCarriesTheMediationFlagsFromTheSettingsFile(bool disabled, bool additionalParams)
    {
        // A fresh GUID in the name keeps repeated or parallel runs from reading or deleting each
        // other's file.
        string settings = Path.Combine(Path.GetTempPath(), $"mediation-{Guid.NewGuid()}.json");
        File.WriteAllText(settings, $"{{ \"UnityAnalyticsDisabled\": {(disabled ? "true" : "false")}, \"UnityAnalyticsIncludeAdditionalParams\": {(additionalParams ? "true" : "false")} }}");
        Environment.SetEnvironmentVariable("MEDIATION_SETTINGS", settings);
        try
        {
            var printed = new StringWriter();
            EditorBuild.Run(printed);
            Assert.Contains($"UnityAnalyticsDisabled = {(disabled ? "true" : "false")}", printed.ToString());
            Assert.Contains($"UnityAnalyticsIncludeAdditionalParams = {(additionalParams ? "true" : "false")}", printed.ToString());
        }
        finally
        {
            // Clearing the variable in finally means later tests in the same process don't pick up
            // a path whose file has just been deleted.
            Environment.SetEnvironmentVariable("MEDIATION_SETTINGS", null);
            File.Delete(settings);
        }
    }
}
