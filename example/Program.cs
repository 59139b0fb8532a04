/*
 * Drives the game from a text script on standard input. After Scenes.Start builds the first scene,
 * each line goes to Run until input ends or Application.Quit raises quitting. Run takes the first
 * word as a command and the rest as its arguments. The commands advance time in 0.02 s engine
 * steps, set joystick axes, press a key, click a button, or print an object's state or the saved
 * preferences.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program {

    static bool quit;

    public static void Main () {
        Application.quitting += () => quit = true;
        Scenes.Start();
        string line;
        while (!quit && (line = Console.ReadLine()) != null) {
            Run(line);
        }
    }

    public static void Run (string line) {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#")) {
            return;
        }
        // The remaining words are rejoined with single spaces, so names that contain spaces still
        // work: "show Main Camera" gives "Main Camera".
        string name = string.Join(" ", words.Skip(1));
        switch (words[0]) {
            case "wait":
                // Seconds become whole steps: "wait 1" gives 1 / 0.02 = 50 Engine.Step calls, and
                // a zero or negative time takes no step.
                for (int i = (int)Math.Round(Number(words[1]) / 0.02f); i > 0 && !quit; i--) {
                    Engine.Step();
                }
                break;
            case "stick":
                ETCInput.axes["Horizontal"] = Number(words[1]);
                ETCInput.axes["Vertical"] = Number(words[2]);
                break;
            case "key":
                // The key counts as pressed for exactly this one step, because Step clears
                // Input.pressed at its end.
                Input.pressed = Enum.Parse<KeyCode>(words[1]);
                Engine.Step();
                break;
            case "click":
                Click(name);
                break;
            case "show":
                Show(name);
                break;
            case "prefs":
                if (File.Exists("playerprefs.txt")) {
                    Console.Write(File.ReadAllText("playerprefs.txt"));
                }
                break;
        }
    }

    static float Number (string word) {
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    static void Click (string name) {
        // GameObject.Find returns only active objects, so buttons on an inactive panel report "no
        // button". When several active objects share a name, the one created first wins.
        GameObject go = GameObject.Find(name);
        Button button = go == null ? null : go.GetComponent<Button>();
        if (button == null || !button.interactable) {
            Console.WriteLine("no button " + name);
            return;
        }
        button.onClick();
        // The click runs outside Step, so a scene load it requests happens at once, and this step
        // then runs Start on the new objects.
        Engine.Step();
    }

    static void Show (string name) {
        GameObject go = Engine.objects.FirstOrDefault(o => o.name == name);
        if (go == null) {
            Console.WriteLine("no object " + name);
            return;
        }
        Console.WriteLine(name + " active=" + go.activeInHierarchy + " position=" + Format(go.transform.position));
        foreach (Component c in go.GetComponents<Component>()) {
            string fields = "";
            // DeclaredOnly limits the list to fields of the component's own class, leaving out
            // inherited ones such as enabled.
            foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                object value = f.GetValue(c);
                if (Shown(f.FieldType)) {
                    fields += " " + f.Name + "=" + Format(value);
                }
            }
            Console.WriteLine("  " + c.GetType().Name + fields);
        }
    }

    static bool Shown (Type type) {
        // Arrays are judged by their element type, so a float[] prints but a Button[] is skipped.
        Type t = type.IsArray ? type.GetElementType() : type;
        return t.IsPrimitive || t == typeof(string) || t.IsValueType && t.Namespace == "UnityEngine";
    }

    static string Format (object value) {
        // For example, 1.666 prints as 1.67 and 2f prints as 2.
        if (value is float f) {
            return f.ToString("0.##", CultureInfo.InvariantCulture);
        }
        if (value is IEnumerable list && !(value is string)) {
            return "{" + string.Join(", ", list.Cast<object>().Select(Format)) + "}";
        }
        if (value is ValueType && value.GetType().Namespace == "UnityEngine") {
            return "(" + string.Join(", ", value.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public).Select(x => Format(x.GetValue(value)))) + ")";
        }
        return Convert.ToString(value, CultureInfo.InvariantCulture);
    }

}
