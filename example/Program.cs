using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: does Unity's part. It loads the menu, then reads commands from standard input, one a
/// line, runs a frame after each and prints what changed on the screen and in the log.
/// </summary>
public static class Program
{
    /// <summary>
    /// Keys are GameObjects, with "shown" or "hidden" as the value, and Text components, with their
    /// last label, so one table serves both comparisons.
    /// </summary>
    static readonly Dictionary<object, string> shown = new Dictionary<object, string>();
    /// <summary>
    /// Index of the first Debug.lines entry not yet printed.
    /// </summary>
    static int logged;

    public static void Main(string[] args)
    {
        // The PLAYERPREFS environment variable, when set, overrides the default file path.
        Scenes.Boot(Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "playerprefs.txt");
        Engine.LoadScene(0);
        PrintScreen();
        string line;
        // Stops when Application.Quit sets Engine.quit or when input ends.
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length == 0) continue;
            Console.WriteLine("> " + line);
            if (!Command(line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries)))
                Console.WriteLine("can't read: " + line);
            // A frame runs even after an unreadable line, so a posted call or key change always
            // takes effect before the screen is printed.
            Engine.Frame(1 / 60f);
            PrintScreen();
        }
    }

    // Carries out one command; false when the line can't be read.
    public static bool Command(string[] words)
    {
        // Key names match case-insensitively: "press w" gives KeyCode.W, which Input only applies
        // at the next frame's NextFrame.
        if (words.Length == 2 && (words[0] == "press" || words[0] == "release") && Enum.TryParse(words[1], true, out KeyCode key))
        {
            if (words[0] == "press") Input.Press(key);
            else Input.Release(key);
            return true;
        }
        // Parsed in the invariant culture: "wait 0.5" runs 30 frames.
        if (words.Length == 2 && words[0] == "wait" && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
        {
            Engine.Run(seconds);
            return true;
        }
        // For "Canvas.Show" the last dot is at 6, giving object "Canvas" and method "Show".
        int dot = words[0].LastIndexOf('.');
        // No dot, a leading dot, or more than one argument makes the line unreadable.
        if (words.Length > 2 || dot < 1) return false;
        return Call(words[0].Substring(0, dot), words[0].Substring(dot + 1), words.Length == 2 ? words[1] : null);
    }

    // What a UI event's persistent call does: the public method of a component of the scene object.
    static bool Call(string objectName, string method, string argument)
    {
        GameObject target = Engine.SceneObjects.FirstOrDefault(g => g.name == objectName);
        if (target == null) return false;
        int count = argument == null ? 0 : 1;
        // Tries the components on the target object itself (inactive ones included, children
        // filtered out), then the GameObject last, so "Panel.SetActive true" reaches
        // GameObject.SetActive.
        foreach (object receiver in target.GetComponentsInChildren<Component>(true).Where(c => c.gameObject == target).Cast<object>().Append(target))
        {
            // Only the name and the parameter count are matched, so the first such overload wins.
            MethodInfo m = receiver.GetType().GetMethods().FirstOrDefault(x => x.Name == method && x.GetParameters().Length == count);
            if (m == null) continue;
            object[] values = new object[count];
            try
            {
                // "true" becomes a bool for SetActive, but a value like "yes" throws
                // FormatException and the line counts as unreadable.
                if (count == 1) values[0] = Convert.ChangeType(argument, m.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture);
            }
            catch (FormatException)
            {
                return false;
            }
            // The call runs at the start of the next frame, before any Update.
            Engine.Post(() =>
            {
                try
                {
                    m.Invoke(receiver, values);
                }
                catch (TargetInvocationException e)
                {
                    // An exception from the called method is logged, so it shows up as a "log:"
                    // line rather than ending the host.
                    Debug.LogException(e.InnerException);
                }
            });
            return true;
        }
        return false;
    }

    // Each Text under Canvas whose text changed, each object under Canvas shown or hidden, the log.
    public static void PrintScreen()
    {
        GameObject canvas = Engine.SceneObjects.FirstOrDefault(g => g.name == "Canvas");
        if (canvas != null)
            foreach (GameObject g in canvas.GetComponentsInChildren<Transform>(true).Select(t => t.gameObject))
            {
                string state = g.activeSelf ? "shown" : "hidden";
                // An object seen for the first time is printed only if it is hidden; after that it
                // is printed only when its state changes.
                if (shown.TryGetValue(g, out string was) ? was != state : !g.activeSelf)
                    Console.WriteLine(g.name + " " + state);
                shown[g] = state;
                Text text = g.GetComponent<Text>();
                // Texts on inactive objects are skipped, so their stored label stays until they
                // show again.
                if (text == null || !g.activeInHierarchy) continue;
                // A disabled Text counts as an empty label and prints as "(hidden)".
                string label = text.enabled ? text.text : "";
                if ((shown.TryGetValue(text, out was) ? was : "") != label)
                    Console.WriteLine(g.name + ": " + (text.enabled ? "\"" + label.Replace("\n", "\\n") + "\"" : "(hidden)"));
                shown[text] = label;
            }
        for (; logged < Debug.lines.Count; logged++) Console.WriteLine("log: " + Debug.lines[logged]);
    }
}
