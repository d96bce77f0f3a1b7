/*
 * Runs the game's own in-game test suites in a fixed temporary save folder and expects a zero
 * result.
 */
using System.IO;
using Xunit;

public class InGameSuitesTests
{
    [Fact]
    public void TheTenSuitesOfSimpleTestRunnerPass()
    {
        System.Environment.SetEnvironmentVariable("GAME_DATA_PATH", Path.Combine(Path.GetTempPath(), "rpg-tests", "suites"));
        Assert.Equal(0, InGameTests.Run(TextWriter.Null));
    }
}
