// Starts the game through the host as a player would, each test with its own save folder.
using System;
using System.IO;

static class Play
{
    public static Session Start()
    {
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", Path.Combine(Path.GetTempPath(), "rpg-tests", Guid.NewGuid().ToString("N")));
        var session = new Session(TextWriter.Null);
        session.Start();
        return session;
    }

    public static void Do(this Session session, params string[] commands)
    {
        foreach (string command in commands) session.Command(command);
    }
}
