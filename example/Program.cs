/*
 * Main registers the scene builders before the first load and then loops: each trimmed input line
 * goes to Run, which handles the fixed commands itself and otherwise calls a method by reflection,
 * and Print compares the visible Text contents against the shown map. An exception from a command
 * is printed and the loop goes on until input ends or the engine asks to quit, after which
 * PlayerPrefs is saved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start: loads "Main", then takes a command a line from standard input, runs a frame after
/// each and prints the Texts that changed on screen.
/// </summary>
public static class Program
{
    /// <summary>
    /// Holds the text last printed for each Text. Print replaces the whole map, so a text that
    /// vanishes and comes back is printed again.
    /// </summary>
    static Dictionary<Text, string> shown = new Dictionary<Text, string>();

    public static void Main()
    {
        Scenes.Register();
        SceneManager.LoadScene("Main");
        Engine.Run(0.2f);
        Print();
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length == 0) continue;
            Console.WriteLine("> " + line);
            try
            {
                Run(line.Trim());
                Engine.Step();
                // After a scene load, one step leaves the time since load at zero, so a second
                // step lets the new scene run a frame before the print.
                if (Time.timeSinceLevelLoad == 0) Engine.Step();
            }
            catch (Exception e)
            {
                // Invoke wraps the called method's own exception, and unwrapping it prints the
                // real error instead.
                e = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
                Console.WriteLine("error: " + e.GetType().Name + ": " + e.Message);
            }
            Print();
        }
        PlayerPrefs.Save();
    }

    static void Run(string line)
    {
        // Only the first space splits the line, so "wait 1.5" gives the command "wait" and the
        // argument "1.5".
        string[] parts = line.Split(' ', 2);
        string arg = parts.Length > 1 ? parts[1] : string.Empty;
        switch (parts[0])
        {
            case "key": Engine.ReleaseKey(Enum.Parse<KeyCode>(arg)); return;
            case "wait": Engine.Run(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture)); return;
            case "pause": Engine.SendApplicationPause(true); return;
            case "resume": Engine.SendApplicationPause(false); return;
            case "load": SceneManager.LoadScene(arg); return;
        }
        // Any other line has the form "Type.Method a, b", such as "GameController.UpdateCash 100".
        // A word without a dot throws here, and Main reports it.
        string[] name = parts[0].Split('.');
        Type type = typeof(GameController).Assembly.GetType(name[0]) ?? throw new ArgumentException("no type " + name[0]);
        string[] args = arg.Length > 0 ? arg.Split(", ") : new string[0];
        // The first public method with that name and argument count is chosen, and First throws if
        // there is none.
        MethodInfo method = type.GetMethods().First(m => m.Name == name[1] && m.GetParameters().Length == args.Length);
        ParameterInfo[] ps = method.GetParameters();
        object[] values = args.Select((a, i) => ps[i].ParameterType.IsEnum
            ? Enum.Parse(ps[i].ParameterType, a)
            : Convert.ChangeType(a, ps[i].ParameterType, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
        // Instance methods run on the first object of the type that the scene search finds.
        object result = method.Invoke(method.IsStatic ? null : UnityEngine.Object.FindObjectOfType(type), values);
        if (method.ReturnType != typeof(void)) Console.WriteLine("= " + result);
    }

    /// <summary>Prints each visible Text whose content differs from the last print.</summary>
    static void Print()
    {
        Dictionary<Text, string> now = new Dictionary<Text, string>();
        foreach (Text t in UnityEngine.Object.FindObjectsOfType<Text>())
        {
            if (string.IsNullOrEmpty(t.text) || Hidden(t.transform)) continue;
            now[t] = t.text;
            if (!shown.TryGetValue(t, out string old) || old != t.text) Console.WriteLine(t.gameObject.name + ": " + t.text);
        }
        shown = now;
    }

    static bool Hidden(Transform t)
    {
        // The walk covers the object and every ancestor, so a zero-alpha CanvasGroup anywhere
        // above it hides it.
        for (; t != null; t = t.parent)
        {
            CanvasGroup g = t.GetComponent<CanvasGroup>();
            if (g != null && g.alpha == 0) return true;
        }
        return false;
    }
}
