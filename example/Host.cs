// The host's part (Unity's part): builds the scene, then runs frames and the typed commands of standard
// input, one a line, that stand for the player, physics, the inspector and animation events.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

public static class Host
{
    /// <summary>
    /// Seconds given to each engine step, so `frames 50` covers one second of game time (50 ×
    /// 0.02).
    /// </summary>
    public const float FrameTime = 0.02f;

    public static void Main()
    {
        // With the invariant culture, int.Parse, float.Parse and the number text in show output do
        // not depend on the machine's locale.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // The scene must exist before the first command, since nearly every command finds objects
        // by name.
        Scene.Build();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // A failing command, such as one with an unknown name, too few words or bad number
            // text, only prints its message, and the loop goes on with the next line.
            try
            {
                string output = Run(line);
                if (output.Length > 0)
                {
                    Console.Write(output);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message);
            }
            // This is checked after every command, including one that threw.
            if (Application.quitRequested)
            {
                break;   // a player build ends on Application.Quit
            }
        }
    }

    /// <summary>Runs one command line; returns what `show` prints.</summary>
    public static string Run(string line)
    {
        // A double-quoted run stays one word with its quotes trimmed, so `send Cargo Name "a b"`
        // gives send, Cargo, Name and a b; an unclosed quote falls to the \S+ branch and is
        // trimmed off that word.
        string[] words = Regex.Matches(line, "\"[^\"]*\"|\\S+").Select(m => m.Value.Trim('"')).ToArray();
        if (words.Length == 0)
        {
            return string.Empty;
        }
        switch (words[0])
        {
            case "frames":
                Frames(int.Parse(words[1]));
                break;
            // The key word must be a KeyCode member name such as UpArrow, or Enum.Parse throws.
            case "press":
            case "release":
                Input.SetKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1]), words[0] == "press");
                break;
            // Fire1 is held for one frame and released on the next, so scripts see the press and
            // the release on separate frames.
            case "click":
                Input.mousePosition = ScreenPoint(words[1]);
                Input.SetButton("Fire1", true);
                Frames(1);
                Input.SetButton("Fire1", false);
                Frames(1);
                break;
            case "touch":
                Vector3 point = ScreenPoint(words[1]);
                // The offset needs both dx and dy (five words); a line with only dx ignores it.
                if (words.Length > 4)
                {
                    point += new Vector3(float.Parse(words[3]), float.Parse(words[4]), 0);
                }
                TouchPhase phase = (TouchPhase)Enum.Parse(typeof(TouchPhase), words[2]);
                Input.SetTouches(new Touch { position = point, phase = phase });
                Frames(1);
                // Only Ended and Canceled clear the touch list after their frame; other phases are
                // not cleared here.
                if (phase == TouchPhase.Ended || phase == TouchPhase.Canceled)
                {
                    Input.SetTouches();
                }
                break;
            // `trigger A B enter|exit` sends B's collider to A; any word other than enter counts
            // as exit.
            case "trigger":
                Engine.SendTrigger(Named(words[1]), Named(words[2]).collider, words[3] == "enter");
                break;
            case "set":
                Set(Part(Named(words[1]), words[2]), words[3], words[4]);
                break;
            case "send":
                if (words.Length > 3)
                {
                    Named(words[1]).SendMessage(words[2], Argument(words[3]));
                }
                else
                {
                    Named(words[1]).SendMessage(words[2]);
                }
                break;
            // Placed the same way as AssetsLoader places interfaces, 1.2 in front of the camera
            // and turned 180° about y, but without the cover and without setting
            // currentLoadedInterface.
            case "open":
                GameObject popup = UnityEngine.Object.Instantiate(Resources.Load(words[1])) as GameObject;
                popup.transform.parent = ProjectReferences.MainCameraRef.transform;
                popup.transform.localPosition = new Vector3(0, 0, 1.2f);
                popup.transform.localEulerAngles = new Vector3(0, 180, 0);
                break;
            case "show":
                return Show(Named(words[1]));
            default:
                throw new ArgumentException("unknown command " + words[0]);
        }
        return string.Empty;
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Engine.Step(FrameTime);
        }
    }

    /// <summary>The live object of that name, active or not; "Parent/Child" for a name used more than once.</summary>
    public static GameObject Named(string name)
    {
        // For "Car_1/WheelFL", the part before the first slash is resolved recursively, then
        // FindChild gets the rest; without a slash, the first object of that name in
        // Engine.Objects wins.
        int slash = name.IndexOf('/');
        GameObject obj = slash < 0 ? Engine.Objects.FirstOrDefault(o => o.name == name)
            : Named(name.Substring(0, slash)).transform.FindChild(name.Substring(slash + 1))?.gameObject;
        if (obj == null)
        {
            throw new ArgumentException("no object " + name);
        }
        return obj;
    }

    static Vector3 ScreenPoint(string name)
    {
        return ProjectReferences.MainCameraRef.camera.WorldToScreenPoint(Named(name).transform.position);
    }

    /// <summary>
    /// Matches on the short type name; First throws when no component matches.
    /// </summary>
    static Component Part(GameObject obj, string typeName)
    {
        return obj.GetComponents<Component>().First(c => c.GetType().Name == typeName);
    }

    /// <summary>An object's name gives its transform, a number a float, else the text.</summary>
    static object Argument(string word)
    {
        // A name is checked before a number, so an object named like a number is sent as its
        // Transform.
        GameObject obj = Engine.Objects.FirstOrDefault(o => o.name == word);
        if (obj != null)
        {
            return obj.transform;
        }
        float number;
        if (float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
        {
            return number;
        }
        return word;
    }

    static void Set(Component part, string member, string text)
    {
        // The first public instance member of that name is taken; it must be a field or a
        // property.
        MemberInfo info = part.GetType().GetMember(member, BindingFlags.Public | BindingFlags.Instance)[0];
        Type type = info is FieldInfo ? ((FieldInfo)info).FieldType : ((PropertyInfo)info).PropertyType;
        object value;
        // Vector3 text is "x,y,z", for example "0,1.5,-2".
        if (type == typeof(Vector3))
        {
            float[] xyz = text.Split(',').Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray();
            value = new Vector3(xyz[0], xyz[1], xyz[2]);
        }
        else
        {
            // Other types go through Convert.ChangeType, for example "true" for bool or "3" for
            // int.
            value = Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }
        if (info is FieldInfo)
        {
            ((FieldInfo)info).SetValue(part, value);
        }
        else
        {
            ((PropertyInfo)info).SetValue(part, value);
        }
    }

    /// <summary>The object's active state and position, then each component's public values.</summary>
    public static string Show(GameObject obj)
    {
        StringBuilder text = new StringBuilder();
        text.AppendLine(obj.name + " active=" + obj.activeInHierarchy + " position=" + obj.transform.position + " local=" + obj.transform.localPosition);
        foreach (Component part in obj.GetComponents<Component>().Where(c => !(c is Transform)))
        {
            List<string> values = new List<string>();
            foreach (MemberInfo info in part.GetType().GetMembers(BindingFlags.Public | BindingFlags.Instance))
            {
                // Skips members declared on MonoBehaviour or on its UnityEngine base types, so a
                // script's own members are listed; an engine component such as Camera still lists
                // the members it declares itself.
                if (info.DeclaringType.Assembly == typeof(Component).Assembly && info.DeclaringType.IsAssignableFrom(typeof(MonoBehaviour)))
                {
                    continue;
                }
                if (info is FieldInfo)
                {
                    values.Add(info.Name + "=" + Format(((FieldInfo)info).GetValue(part)));
                }
                else if (info is PropertyInfo && ((PropertyInfo)info).CanRead && ((PropertyInfo)info).GetIndexParameters().Length == 0)
                {
                    values.Add(info.Name + "=" + Format(((PropertyInfo)info).GetValue(part)));
                }
            }
            text.AppendLine("  " + part.GetType().Name + ": " + string.Join(" ", values));
        }
        return text.ToString();
    }

    static string Format(object value)
    {
        // Material is tested first because it is also a UnityEngine.Object and would otherwise
        // print only its name.
        if (value is Material)
        {
            Material material = (Material)value;
            return "(mainTexture=" + Format(material.mainTexture) + " color=" + material.color + ")";
        }
        if (value is UnityEngine.Object)
        {
            UnityEngine.Object obj = (UnityEngine.Object)value;
            return obj == null ? "null" : obj.name;
        }
        return value == null ? "null" : value.ToString();
    }
}
