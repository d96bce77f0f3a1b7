// Starts the game through the host as a player would, each test with its own save folder.
using System;
using System.IO;
using UnityEngine.SceneManagement;
using Xunit;

static class Play
{
    public static Session Start()
    {
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", Path.Combine(Path.GetTempPath(), "rpg-tests", Guid.NewGuid().ToString("N")));
        var session = new Session(TextWriter.Null);
        session.Start();
        return session;
    }

    /// <summary>Starts and walks from the Town start into its exit at (0, -10): the combat area.</summary>
    public static Session InArea()
    {
        Session session = Start();
        session.Do("hold s", "wait 2", "release s", "wait 1.5");
        Assert.Equal(GameScenes.Area, SceneManager.GetActiveScene().name);
        return session;
    }

    public static void Do(this Session session, params string[] commands)
    {
        foreach (string command in commands) session.Command(command);
    }
}
