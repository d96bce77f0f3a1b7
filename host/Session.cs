// A run of the game driven by typed commands, one a line (README.md lists them): the host's part of
// Unity — it loads the first scene, delivers keys, mouse and UI button clicks, runs frames and shows
// the screen as text.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Keys = UnityEngine.InputSystem.InputSystem;

public class Session
{
    public const float FrameTime = 1f / 60f;
    readonly TextWriter output;
    public bool Quit { get; private set; }

    public Session(TextWriter output) { this.output = output; }

    /// <summary>Builds the scenes and loads "Town", as the player does with its first scene.</summary>
    public void Start()
    {
        Engine.Reset();
        GameScenes.Register();
        Application.quitting += () => Quit = true;
        SceneManager.LoadScene(GameScenes.Town);
        Engine.Step(FrameTime);
    }

    public void Wait(float seconds)
    {
        for (float t = 0; t < seconds - FrameTime / 2; t += FrameTime) Engine.Step(FrameTime);
    }

    /// <summary>Runs one typed command; an unknown or malformed one is answered, not thrown.</summary>
    public void Command(string line)
    {
        string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        try
        {
            switch (words[0])
            {
                case "press": Keys.SetKey(words[1], true); Keys.SetKey(words[1], false); Engine.Step(FrameTime); break;
                case "hold": Keys.SetKey(words[1], true); Engine.Step(FrameTime); break;
                case "release": Keys.SetKey(words[1], false); Engine.Step(FrameTime); break;
                case "mouse": PointAt(new Vector3(Number(words[1]), Number(words[2]))); Engine.Step(FrameTime); break;
                case "scroll":
                    int notches = (int)Number(words[1]);
                    for (int i = 0; i < Math.Abs(notches); i++) Keys.AddScroll(Math.Sign(notches));
                    Engine.Step(FrameTime);
                    break;
                case "click": Click(words[1], words[2]); Engine.Step(FrameTime); break;
                case "wait": Wait(Number(words[1])); break;
                case "screen": output.Write(Screen()); break;
                case "quit": Quit = true; break;
                default: output.WriteLine($"unknown command: {words[0]}"); break;
            }
        }
        catch (IndexOutOfRangeException) { output.WriteLine($"{words[0]}: missing argument"); }
        catch (FormatException) { output.WriteLine($"{words[0]}: not a number"); }
    }

    static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    /// <summary>Puts the pointer over a world point (the mouse stays there on screen as the camera moves).</summary>
    public static void PointAt(Vector3 world)
    {
        Camera cam = Camera.main;
        UnityEngine.Input.mousePosition = cam ? cam.WorldToScreenPoint(world) : world;
    }

    /// <summary>What a UI Button does: calls the public method on the named active object's component.</summary>
    void Click(string objectName, string method)
    {
        GameObject go = GameObject.Find(objectName);
        if (go is null) { output.WriteLine($"click: no active object named {objectName}"); return; }
        foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
        {
            MethodInfo m = mb.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance, Type.EmptyTypes);
            if (m is null) continue;
            try { m.Invoke(mb, null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            return;
        }
        output.WriteLine($"click: {objectName} has no public method {method}");
    }

    /// <summary>The screen as text: each active UI text, slider and image, then each visible sprite.</summary>
    public static string Screen()
    {
        var s = new StringWriter();
        s.WriteLine($"-- {SceneManager.GetActiveScene().name}, {Time.time:F1}s, timeScale {Time.timeScale:0.##}");
        foreach (TMP_Text t in UnityEngine.Object.FindObjectsOfType<TMP_Text>())
            if (t.enabled && !string.IsNullOrEmpty(t.text)) s.WriteLine($"text {t.name}: {t.text.Replace("\n", " / ")}");
        foreach (Slider sl in UnityEngine.Object.FindObjectsOfType<Slider>())
            s.WriteLine($"slider {sl.name}: {sl.value:0.#}/{sl.maxValue:0.#}");
        foreach (Image i in UnityEngine.Object.FindObjectsOfType<Image>())
            if (i.enabled && i.color.a > 0) s.WriteLine($"image {i.name}{(i.color.a < 1 ? $" (alpha {i.color.a:0.##})" : "")}");
        foreach (SpriteRenderer r in UnityEngine.Object.FindObjectsOfType<SpriteRenderer>())
            if (r.enabled && r.color.a > 0)
            {
                Vector3 p = r.transform.position;
                s.WriteLine($"sprite {r.name} at ({p.x:0.##}, {p.y:0.##}){(r.color.a < 1 ? $" alpha {r.color.a:0.##}" : "")}");
            }
        return s.ToString();
    }
}
