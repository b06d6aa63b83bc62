// The start: does the host's part of the engine. It registers the game's scenes, loads "MainScene"
// and then plays the player's lines from standard input until it ends.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

Scenes.Register();
SceneManager.LoadScene("MainScene");
Engine.Frame();
for (string line; (line = Console.ReadLine()) != null;)
{
    if (line.Trim().Length > 0 && !Host.Run(line))
    {
        Console.WriteLine("not understood: " + line);
    }
}

/// <summary>The player's input: tap, wait, tilt, touch and show.</summary>
public static class Host
{
    public static GameObject Find(string name) =>
        SceneManager.GetActiveScene().GetRootGameObjects().OrderBy(o => !o.activeSelf).FirstOrDefault(o => o.name == name);

    public static bool Run(string line)
    {
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (w[0])
            {
                case "tap" when w.Length == 3 || w.Length == 4:
                    return Tap(Find(w[1]), w[2], w.Length == 4 ? w[3] : null);
                case "wait" when w.Length == 2:
                    Engine.Wait(Number(w[1]));
                    return true;
                case "tilt" when w.Length == 2:
                    Input.acceleration = new Vector3(Number(w[1]), 0, 0);
                    return true;
                case "touch" when w.Length == 3 || w.Length == 4:
                    return Find(w[1]) is GameObject a && Find(w[2]) is GameObject b && Engine.Touch(a, b, w.Length == 4 ? Number(w[3]) : null);
                case "show" when w.Length == 1:
                    Show();
                    return true;
            }
        }
        catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException || e is AmbiguousMatchException)
        {
        }
        return false;
    }

    static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    /// <summary>A control's OnClick: that public method of a component on the object, or of the
    /// object itself, with the argument converted to its type.</summary>
    static bool Tap(GameObject go, string method, string arg)
    {
        foreach (object target in go?.GetComponents<Component>().Append<object>(go) ?? new object[0])
        {
            MethodInfo m = target.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance);
            if (m != null && m.GetParameters().Length == (arg == null ? 0 : 1))
            {
                object[] args = arg == null ? null : new[] { Convert.ChangeType(arg, m.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) };
                try
                {
                    m.Invoke(target, args);
                }
                catch (TargetInvocationException e)
                {
                    Console.WriteLine(e.InnerException);
                }
                return true;
            }
        }
        return false;
    }

    /// <summary>The screen: the scene's name, then each active object's place and turn, its texts,
    /// enabled images' fills and playing sounds.</summary>
    static void Show()
    {
        Console.WriteLine("scene: " + SceneManager.GetActiveScene().name);
        foreach (GameObject go in SceneManager.GetActiveScene().GetRootGameObjects().Where(o => o.activeSelf))
        {
            Vector3 at = go.transform.position;
            float angle = go.transform.rotation.eulerAngles.z;
            var parts = go.GetComponents<Text>().Select(t => t.text).Concat(go.GetComponents<TMP_Text>().Select(t => t.text)).Where(t => t != string.Empty)
                .Concat(go.GetComponents<Image>().Where(i => i.enabled).Select(i => "fill " + Format(i.fillAmount)))
                .Concat(go.GetComponents<AudioSource>().Where(a => a.isPlaying).Select(a => "pitch " + Format(a.pitch) + " volume " + Format(a.volume)));
            string place = go.name + ": at " + Format(at.x) + ", " + Format(at.y) + (angle != 0 ? " angle " + Format(angle) : string.Empty);
            Console.WriteLine(string.Join(" | ", parts.Prepend(place)));
        }
    }

    /// <summary>At most two decimals, and no "-0".</summary>
    static string Format(float value) => (MathF.Round(value, 2) + 0f).ToString("0.##", CultureInfo.InvariantCulture);
}
