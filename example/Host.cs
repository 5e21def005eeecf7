/*
 * Turns typed console lines into game input against the scene that Scene.Build lays out. Do splits
 * a line at its first space and sends show and type to their own handlers. Any other first word is
 * taken as the name of a method to call on an active script. Enter prints what Do returns, then
 * advances PlayerLoop by SecondsAfterLine, so that Invokes and animator transitions set off by the
 * line run before the next line is read.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Unity's part at run time: a first frame, then each typed line as a click, a typed text or a
/// look at the screen, followed by five seconds of frames.
/// </summary>
public class Host
{
    /// <summary>
    /// Run turns SecondsAfterLine into Round(5 / 0.05) = 100 frames, each adding this step to
    /// Time.time.
    /// </summary>
    public const float FrameStep = 0.05f;
    public const float SecondsAfterLine = 5f;

    public HomeManager Home { get; }

    public Host(bool codingMode)
    {
        Home = Scene.Build(codingMode);
        // These are the game's first frames, so scripts that are active and enabled get their
        // Start here, before any line is read.
        PlayerLoop.Run(SecondsAfterLine, FrameStep);
    }

    /// <summary>Carries out a line as a player enters it, then lets the game run on.</summary>
    public void Enter(string line)
    {
        Console.Write(Do(line));
        PlayerLoop.Run(SecondsAfterLine, FrameStep);
    }

    /// <summary>Carries out one line and gives what it prints, without running frames.</summary>
    public string Do(string line)
    {
        // Only the first space splits: "type InputField Ann Lee" gives the command "type" and the
        // rest "InputField Ann Lee".
        var words = line.Trim().Split(' ', 2);
        var rest = words.Length > 1 ? words[1] : null;
        switch (words[0])
        {
            case "":
                return "";
            case "show":
                return Show(rest ?? "");
            case "type":
                return Type(rest ?? "");
            default:
                return Click(words[0], rest);
        }
    }

    string Click(string method, string argument)
    {
        foreach (var component in ActiveComponents())
        {
            // Methods declared in the engine stub's own assembly, such as Invoke and GetComponent,
            // are left out. The stable ordering puts first the overloads whose parameter count
            // fits the line: one parameter when an argument is given, none when it is not. Methods
            // with two or more parameters are never chosen, so "Foo x" with Foo() and Foo(string)
            // calls Foo(string).
            var m = component.GetType()
                .GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .Where(x => x.Name == method && x.DeclaringType.Assembly != typeof(MonoBehaviour).Assembly)
                .OrderBy(x => x.GetParameters().Length == (argument == null ? 0 : 1) ? 0 : 1)
                .FirstOrDefault(x => x.GetParameters().Length <= 1);
            if (m == null)
                continue;
            // The argument is also tried as the name of an active object, which becomes the
            // selection, so a handler reading the selected object sees the named button.
            var selected = argument == null ? null : GameObject.Find(argument);
            if (selected != null)
                EventSystem.current.SetSelectedGameObject(selected);
            var parameters = m.GetParameters();
            var args = new object[parameters.Length];
            if (parameters.Length == 1)
            {
                var type = parameters[0].ParameterType;
                // A float parameter parses the argument with the invariant culture, or 0 when
                // there is none. A GameObject parameter gets the selected object, which is null if
                // no active object has that name. Any other parameter gets the raw string.
                if (type == typeof(float))
                    args[0] = float.Parse(argument ?? "0", CultureInfo.InvariantCulture);
                else if (type == typeof(GameObject))
                    args[0] = selected;
                else
                    args[0] = argument;
            }
            try
            {
                m.Invoke(component, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            return "";
        }
        return "No active component has a method " + method + "." + Environment.NewLine;
    }

    string Type(string rest)
    {
        var words = rest.Split(' ', 2);
        var target = GameObject.Find(words[0]);
        if (target == null)
            return "No active object " + words[0] + "." + Environment.NewLine;
        // An object without its own Text falls back to its third child, which for the InputField
        // built by Scene is the Text after Placeholder and Caret.
        var text = target.GetComponent<Text>() ?? target.transform.GetChild(2).GetComponent<Text>();
        text.text = words.Length > 1 ? words[1] : "";
        return "";
    }

    /// <summary>The object and its active children, one line each, with what each component shows.</summary>
    public string Show(string name)
    {
        // Find sees only objects active in the hierarchy, so the fallback over the whole scene
        // lets hidden menus be shown too.
        var target = GameObject.Find(name) ?? PlayerLoop.Objects.FirstOrDefault(x => x.name == name);
        if (target == null)
            return "No object " + name + "." + Environment.NewLine;
        var output = new StringBuilder();
        Describe(target, 0, output);
        return output.ToString();
    }

    static void Describe(GameObject go, int depth, StringBuilder output)
    {
        output.Append(new string(' ', depth * 2)).Append(go.name);
        if (!go.activeInHierarchy)
            output.Append(" (inactive)");
        foreach (var component in go.GetComponents())
        {
            if (component is Text || component is Image || component is Animator || component is AudioSource)
                output.Append(" | ").Append(component);
        }
        if (go.transform.position.x != 0 || go.transform.position.y != 0 || go.transform.position.z != 0)
            output.Append(" | position ").Append(go.transform.position);
        output.AppendLine();
        for (int i = 0; i < go.transform.childCount; i++)
        {
            var child = go.transform.GetChild(i).gameObject;
            // Inactive children are left out, but a child active in itself under an inactive
            // parent is listed, with the (inactive) mark.
            if (child.activeSelf)
                Describe(child, depth + 1, output);
        }
    }

    static Component[] ActiveComponents()
    {
        return PlayerLoop.Objects.Where(x => x.activeInHierarchy)
            .SelectMany(x => x.GetComponents()).OfType<MonoBehaviour>().ToArray();
    }
}
