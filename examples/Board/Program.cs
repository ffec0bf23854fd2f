// The start: builds the example board, runs the engine stand-in's frames at 60 a second and reads
// typed clicks, one a line, until the input ends or "quit". After each command it prints what a
// player would see change.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Object = UnityEngine.Object;
using UnityEngine.UI;

public static class Program
{
    const float FrameTime = 1 / 60f;

    public static void Main()
    {
        Board.Build();
        Frames(2);
        Console.WriteLine("The example board is ready. Type <target> <Method> [<arg>...], drag x1 y1 x2 y2, pinch d1 d2, wait seconds or quit.");
        for (string line; (line = Console.ReadLine()) != null && line.Trim() != "quit";)
        {
            Dictionary<object, string> before = Seen();
            Command(line);
            foreach (KeyValuePair<object, string> seen in Seen())
            {
                if (!before.TryGetValue(seen.Key, out string was) || was != seen.Value) Console.WriteLine(seen.Value);
            }
            Console.WriteLine("fps: " + string.Join(" ", GUI.labels));
        }
    }

    /// <summary>Runs one typed command, then two seconds of frames.</summary>
    public static void Command(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        float[] numbers = words.Skip(1).Select(word => float.TryParse(word, out float number) ? number : 0).ToArray();
        if (words[0] == "drag" && words.Length == 5)
        {
            Input.mouseHeld = true;
            for (int i = 0; i <= 10; i++)
            {
                Input.mousePosition = Vector3.Lerp(new Vector3(numbers[0], numbers[1], 0), new Vector3(numbers[2], numbers[3], 0), i / 10f);
                Frames(FrameTime);
            }
            Input.mouseHeld = false;
        }
        else if (words[0] == "pinch" && words.Length == 3)
        {
            for (int i = 0; i <= 11; i++)
            {
                float distance = numbers[0] + (numbers[1] - numbers[0]) * Math.Min(i, 10) / 10f;
                TouchPhase phase = i == 0 ? TouchPhase.Began : i == 11 ? TouchPhase.Ended : TouchPhase.Moved;
                Input.touches = new[] { Finger(-distance / 2, phase), Finger(distance / 2, phase) };
                Frames(FrameTime);
            }
            Input.touches = new Touch[0];
        }
        else if (words[0] == "wait" && words.Length == 2)
        {
            Frames(numbers[0]);
        }
        else
        {
            Click(words);
        }
        Frames(2);
    }

    static Touch Finger(float x, TouchPhase phase) => new Touch { position = new Vector2(Screen.width / 2f + x, Screen.height / 2f), phase = phase };

    // Two frames more than the seconds hold, so that what falls due at their end has happened and shows.
    static void Frames(float seconds)
    {
        for (int frame = 0; frame < Math.Round(seconds / FrameTime) + 2; frame++)
        {
            PlayerLoop.RunFrame(FrameTime);
        }
    }

    /// <summary>
    /// Calls a public method as a button's onClick would. The target is a component type, Type#N
    /// (the Nth active one) or a scene object's name.
    /// </summary>
    static void Click(string[] words)
    {
        string[] target = words[0].Split('#');
        List<Component> scene = Object.FindObjectsOfType<Component>(target.Length == 1).Where(c => c.transform.root.name != "Prefabs").ToList();
        List<Component> candidates = scene.Where(c => c.GetType().Name == target[0]).ToList();
        if (target.Length > 1) candidates = candidates.Skip(int.TryParse(target[1], out int n) ? n - 1 : candidates.Count).Take(1).ToList();
        else if (candidates.Count == 0) candidates = scene.Where(c => c.name == target[0]).ToList();
        if (candidates.Count == 0)
        {
            Console.WriteLine("unknown target: " + words[0]);
            return;
        }
        string[] args = words.Skip(2).ToArray();
        foreach (Component component in candidates)
        {
            foreach (MethodInfo method in component.GetType().GetMethods().Where(m => words.Length > 1 && m.Name == words[1]))
            {
                ParameterInfo[] parameters = method.GetParameters();
                if (args.Length > parameters.Length || parameters.Skip(args.Length).Any(p => !p.HasDefaultValue)) continue;
                object[] values = parameters.Select((p, i) => i < args.Length ? Argument(args[i], p.ParameterType) : p.DefaultValue).ToArray();
                if (values.Take(args.Length).Contains(null)) continue;
                try
                {
                    method.Invoke(component, values);
                }
                catch (TargetInvocationException e)
                {
                    Console.WriteLine("error: " + e.InnerException.Message);
                }
                return;
            }
        }
        Console.WriteLine("unknown method or argument for " + words[0] + ": " + string.Join(" ", words.Skip(1)));
    }

    /// <summary>A number, true or false, or a scene object's name for its component of that type.</summary>
    static object Argument(string word, Type type)
    {
        if (type == typeof(bool)) return bool.TryParse(word, out bool b) ? b : null;
        if (type.IsPrimitive) return double.TryParse(word, out double d) ? Convert.ChangeType(d, type) : null;
        GameObject gameObject = Board.Find(word);
        if (gameObject == null || type == typeof(GameObject)) return gameObject;
        return gameObject.GetComponents<Component>().FirstOrDefault(c => !(c is Transform) && type.IsInstanceOfType(c));
    }

    /// <summary>What a player sees: each menu shown or hidden, each active text, the camera.</summary>
    static Dictionary<object, string> Seen()
    {
        var seen = new Dictionary<object, string>();
        foreach (Transform menu in Board.Find("Canvas").transform)
        {
            seen[menu] = menu.name + (menu.gameObject.activeSelf ? " shown" : " hidden");
        }
        foreach (Text text in Object.FindObjectsOfType<Text>())
        {
            seen[text] = text.transform.parent.name + "/" + text.name + ": " + Regex.Replace(text.text.Trim(), @"\s*\n\s*", " / ");
        }
        seen[Camera.main] = "camera " + Camera.main.transform.position + " size " + Camera.main.orthographicSize.ToString("0.00");
        return seen;
    }
}
