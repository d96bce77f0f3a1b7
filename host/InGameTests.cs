// The "tests" mode: the game's first scene with SimpleTestRunner and its output text added (the
// suites build their objects beside the game's managers), run frame by frame until the runner
// prints its closing line.
using System;
using System.IO;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class InGameTests
{
    /// <summary>Runs the suites; returns the number of failed tests (-1 if they never finished).</summary>
    public static int Run(TextWriter output, float maxSeconds = 600)
    {
        Engine.Reset();
        GameScenes.Register();
        Action town = Engine.Scenes[GameScenes.Town];
        Engine.Scenes[GameScenes.Town] = () =>
        {
            town();
            var text = new GameObject("OutputText", typeof(RectTransform)).AddComponent<TextMeshProUGUI>();
            new GameObject("SimpleTestRunner").AddComponent<SimpleTestRunner>().outputText = text;
        };
        int failed = -1;
        Action<string, string, LogType> onLog = (message, _, _) =>
        {
            Match m = Regex.Match(message, @"^Tests completed: (\d+) passed, (\d+) failed");
            if (m.Success) failed = int.Parse(m.Groups[2].Value);
        };
        Application.logMessageReceived += onLog;
        try
        {
            SceneManager.LoadScene(GameScenes.Town);
            for (int frame = 0; failed < 0 && frame < maxSeconds * 60; frame++) Engine.Step();
        }
        finally { Application.logMessageReceived -= onLog; }
        if (failed < 0) output.WriteLine("The test runner did not finish.");
        return failed;
    }
}
