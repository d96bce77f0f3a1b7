// A run of the game driven by typed commands, one a line (README.md lists them): the host's part of
// Unity — it loads the first scene, delivers keys, mouse and UI button clicks, runs frames and shows
// the screen as text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Keys = UnityEngine.InputSystem.InputSystem;

public class Session
{
    public const float FrameTime = 1f / 60f;
    readonly TextWriter output;
    public bool Quit { get; private set; }
    List<MonoBehaviour> underPointer = new();

    public Session(TextWriter output) { this.output = output; }

    /// <summary>Builds the scenes and loads "Town", as the player does with its first scene.</summary>
    public void Start()
    {
        Engine.Reset();
        ResetStatics();
        GameScenes.Register();
        Application.quitting += () => Quit = true;
        SceneManager.LoadScene(GameScenes.Town);
        // The first frame is one physics step long, so the game's first FixedUpdate (the player's
        // speed from the weapon held) has run before the first typed command.
        Engine.Step(Time.fixedDeltaTime);
    }

    /// <summary>
    /// A new run of the player: the game's static flags (value-typed statics) start over, as in a
    /// new process. Static lists and singleton slots need nothing: Engine.Reset destroyed the old
    /// run's objects, whose OnDestroy took them out, and a destroyed object counts as null.
    /// </summary>
    static void ResetStatics()
    {
        foreach (Type t in typeof(SimpleTestRunner).Assembly.GetTypes())
        {
            if (t.IsGenericTypeDefinition) continue;
            foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (!f.IsLiteral && !f.IsInitOnly && f.FieldType.IsValueType) f.SetValue(null, Activator.CreateInstance(f.FieldType));
        }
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
                case "mouse": PointAt(new Vector3(Number(words[1]), Number(words[2]))); SendPointerEvents(); Engine.Step(FrameTime); break;
                case "scroll":
                    int notches = (int)Number(words[1]);
                    for (int i = 0; i < Math.Abs(notches); i++) Keys.AddScroll(Math.Sign(notches));
                    Engine.Step(FrameTime);
                    break;
                case "click": Click(words[1], words[2], words.Length > 3 ? words[3] : null); Engine.Step(FrameTime); break;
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

    /// <summary>
    /// What the event system does as the pointer moves: a UI object is under the pointer when the
    /// pointer's screen position lies within its RectTransform's rect (sizeDelta, centred on its
    /// position). Its components get OnPointerEnter as the pointer comes onto it and OnPointerExit
    /// as it leaves. With no EventSystem in the scene nothing is sent.
    /// </summary>
    void SendPointerEvents()
    {
        if (EventSystem.current == null) return;
        var data = new PointerEventData(EventSystem.current);
        Vector3 p = UnityEngine.Input.mousePosition;
        List<MonoBehaviour> under = UnityEngine.Object.FindObjectsOfType<MonoBehaviour>()
            .Where(mb => mb is IPointerEnterHandler or IPointerExitHandler && mb.transform is RectTransform r
                && Math.Abs(p.x - r.position.x) <= r.sizeDelta.x / 2 && Math.Abs(p.y - r.position.y) <= r.sizeDelta.y / 2).ToList();
        foreach (MonoBehaviour mb in underPointer.Except(under))
            if (mb != null && mb is IPointerExitHandler exit) Handle(() => exit.OnPointerExit(data));
        foreach (MonoBehaviour mb in under.Except(underPointer))
            if (mb is IPointerEnterHandler enter) Handle(() => enter.OnPointerEnter(data));
        underPointer = under;
    }

    static void Handle(Action handler)
    {
        try { handler(); }
        catch (Exception e) { Debug.LogException(e); }
    }

    /// <summary>
    /// What a UI Button does: calls the public method (with at most one argument) on the named
    /// object's component, or SetActive on the object itself (a button that opens a page).
    /// </summary>
    void Click(string objectName, string method, string argument)
    {
        GameObject go = GameObject.Find(objectName)
            ?? Resources.FindObjectsOfTypeAll<GameObject>().FirstOrDefault(o => o.name == objectName && method == "SetActive");
        if (go is null) { output.WriteLine($"click: no active object named {objectName}"); return; }
        if (method == "SetActive") { go.SetActive(argument != "false"); return; }
        foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
        {
            MethodInfo m = mb.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == (argument is null ? 0 : 1));
            if (m is null) continue;
            object[] args = argument is null ? null : new[] { Convert.ChangeType(argument, m.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) };
            try { m.Invoke(mb, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            return;
        }
        output.WriteLine($"click: {objectName} has no public method {method}");
    }

    /// <summary>The screen as text: each active UI text, slider and image, each visible sprite, then the camera (and its shake).</summary>
    public static string Screen()
    {
        var s = new StringWriter();
        s.WriteLine($"-- {SceneManager.GetActiveScene().name}, {Time.time:F1}s, timeScale {Time.timeScale:0.##}");
        TMP_Text[] texts = UnityEngine.Object.FindObjectsOfType<TMP_Text>().Where(t => t.enabled && !string.IsNullOrEmpty(t.text)).ToArray();
        foreach (TMP_Text t in texts)
        {
            string name = texts.Count(o => o.name == t.name) > 1 ? $"{t.transform.parent?.name}/{t.name}" : t.name;
            s.WriteLine($"text {name}: {t.text.Replace("\n", " / ")}");
        }
        foreach (Slider sl in UnityEngine.Object.FindObjectsOfType<Slider>())
            s.WriteLine($"slider {sl.name}: {sl.value:0.#}/{sl.maxValue:0.#}");
        foreach (Image i in UnityEngine.Object.FindObjectsOfType<Image>())
            if (i.enabled && i.color.a > 0) s.WriteLine($"image {i.transform.parent?.name}/{i.name}{(i.color.a < 1 ? $" (alpha {i.color.a:0.##})" : "")}");
        foreach (SpriteRenderer r in UnityEngine.Object.FindObjectsOfType<SpriteRenderer>())
            if (r.enabled && r.color.a > 0)
            {
                Vector3 p = r.transform.position;
                s.WriteLine($"sprite {r.name} at ({p.x:0.##}, {p.y:0.##}){(r.color.a < 1 ? $" alpha {r.color.a:0.##}" : "")}");
            }
        if (Camera.main is Camera cam)
        {
            bool shaking = UnityEngine.Object.FindObjectsOfType<Cinemachine.CinemachineImpulseSource>().Any(i => i.Shaking);
            s.WriteLine($"camera at ({cam.transform.position.x:0.##}, {cam.transform.position.y:0.##}){(shaking ? ", shaking" : "")}");
        }
        return s.ToString();
    }
}
