/*
 * Turns text lines into actions on the running level. The constructor sets the engine's output,
 * registers both levels and starts "Game", and each Execute call then parses and dispatches one
 * line. Objects are found by name; call and set use reflection to reach component methods and
 * fields, converting words through Inspector, and show prints an object's state. Any exception in
 * a command is caught and printed as one error line, so a bad line never stops the loop that feeds
 * it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// Unity's part and no more: loads the level "Game" and does what the player's touches and the
/// editor would do, one typed command at a time.
/// </summary>
public class Host
{
    /// <summary>
    /// DeclaredOnly returns only the fields of the exact type, which is why Set and Show walk
    /// BaseType themselves.
    /// </summary>
    const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
    readonly TextWriter output;

    public Host(TextWriter output)
    {
        this.output = output;
        Engine.Out = output;
        // Game is index 0 and MainMenu index 1; MainMenu builds nothing.
        Engine.RegisterLevel("Game", 0, GameLevel.Build);
        Engine.RegisterLevel("MainMenu", 1, () => { });
        // Started last, after the output and both levels are in place.
        Engine.Start("Game");
    }

    public void Execute(string line)
    {
        // A null separator splits on any whitespace and empty entries are dropped, so runs of
        // spaces count as one.
        string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        // Blank lines and lines starting with # do nothing.
        if (words.Length == 0 || words[0].StartsWith("#")) return;
        try
        {
            switch (words[0])
            {
                // Numbers parse with the invariant culture, so "0.5" reads the same everywhere. A
                // missing word throws an index error, which the catch below prints.
                case "wait": Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture)); break;
                case "click": Object(words[1]).GetComponent<UnityEngine.UI.Button>().Press(); break;
                case "call": Call(Object(words[1]), words[2], words.Skip(3).ToArray()); break;
                // Everything after the field path is joined back with single spaces into one
                // value.
                case "set": Set(Object(words[1]), words[2], string.Join(" ", words.Skip(3))); break;
                case "axis": CrossPlatformInputManager.SetAxis(words[1], float.Parse(words[2], CultureInfo.InvariantCulture)); break;
                case "show": Show(Object(words[1])); break;
                default: output.WriteLine("unknown command: " + words[0]); break;
            }
        }
        catch (Exception e)
        {
            // Reflection wraps a called method's exception in TargetInvocationException, so the
            // inner exception's message is printed instead.
            output.WriteLine("error: " + (e is TargetInvocationException t ? t.InnerException : e).Message);
        }
    }

    static GameObject Object(string name) => Engine.Find(name) ?? throw new ArgumentException("no object named " + name);

    /// <summary>
    /// A public method of a component of the object, or of the GameObject itself, whose parameters
    /// take the words; words past the last parameter join it when it is a string.
    /// </summary>
    void Call(GameObject go, string methodName, string[] args)
    {
        // Searches each component in order, then the GameObject itself. The first method that
        // accepts the words runs, and the search stops.
        foreach (object target in go.GetComponents<Component>().Cast<object>().Append(go))
        {
            foreach (MethodInfo method in target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public).Where(m => m.Name == methodName))
            {
                ParameterInfo[] parameters = method.GetParameters();
                string[] words = args;
                // When there are more words than parameters and the last parameter is a string,
                // the extra words join it. For Foo(int, string) and the words 3 hello world, the
                // words become 3 and "hello world".
                if (parameters.Length > 0 && args.Length > parameters.Length && parameters[^1].ParameterType == typeof(string))
                    words = args.Take(parameters.Length - 1).Append(string.Join(" ", args.Skip(parameters.Length - 1))).ToArray();
                // Skips overloads that need fewer words than given or leave a required parameter
                // unfilled; unfilled optional parameters take their defaults.
                if (words.Length > parameters.Length || parameters.Skip(words.Length).Any(p => !p.IsOptional)) continue;
                object[] values;
                // A word that fails to convert skips this overload rather than failing the
                // command.
                try { values = parameters.Select((p, i) => i < words.Length ? Inspector.Convert(words[i], p.ParameterType) : p.DefaultValue).ToArray(); }
                catch (Exception e) when (e is FormatException || e is ArgumentException) { continue; }
                object result = method.Invoke(target, values);
                // Only non-void results print, formatted as in Show.
                if (method.ReturnType != typeof(void)) output.WriteLine(methodName + " = " + Format(result));
                return;
            }
        }
        throw new ArgumentException("no method " + methodName + " taking those arguments on " + go.name);
    }

    /// <summary>The first component that has a field of that name takes the value.</summary>
    static void Set(GameObject go, string path, string value)
    {
        // Only the first segment is checked, so for poolItems[0].type the component must declare
        // poolItems; Inspector.Set then follows the whole path.
        string first = path.Split('.', '[')[0];
        foreach (Component c in go.GetComponents<Component>())
        {
            for (Type t = c.GetType(); t != null; t = t.BaseType)
            {
                if (t.GetField(first, AnyInstance) == null) continue;
                Inspector.Set(c, path, value);
                return;
            }
        }
        throw new ArgumentException("no field " + first + " on " + go.name);
    }

    void Show(GameObject go)
    {
        // activeSelf true with activeInHierarchy false means a parent is inactive.
        output.WriteLine(go.name + (go.activeInHierarchy ? " active" : go.activeSelf ? " inactive (parent off)" : " inactive")
            + " position " + go.transform.position + " euler " + go.transform.eulerAngles);
        foreach (Component c in go.GetComponents<Component>().Where(c => !(c is Transform)))
        {
            List<string> parts = new List<string>();
            // Walks up from the component's type until it reaches one of the engine's own base
            // types, so fields of every script layer are read.
            for (Type t = c.GetType(); t.Assembly != typeof(Component).Assembly || !IsEngineBase(t); t = t.BaseType)
            {
                // Names containing '<' are skipped. Reversing each type's fields and inserting at
                // 0 puts base-type fields first and keeps each type's own order: derived [a, b]
                // then base [c, d] give c, d, a, b.
                foreach (FieldInfo f in t.GetFields(AnyInstance).Where(f => !f.Name.Contains('<')).Reverse())
                {
                    object v = f.GetValue(c);
                    // Only primitives, enums, strings, Vector3, Color and sprites print; other
                    // references are left out.
                    if (IsSimple(f.FieldType) || v is Sprite) parts.Insert(0, f.Name + "=" + Format(v));
                }
            }
            // fillAmount is a property, not a field, so it is added separately.
            if (c is UnityEngine.UI.Image image) parts.Add("fillAmount=" + Format(image.fillAmount));
            if (c is Animator animator) parts.AddRange(animator.Parameters.Select(p => p.Key + "=" + Format(p.Value)));
            // Behaviours print even with nothing to show, so every script appears; other
            // components without simple fields are left out.
            if (parts.Count > 0 || c is Behaviour) output.WriteLine("  " + c.GetType().Name + ": " + string.Join(", ", parts));
        }
    }

    static bool IsEngineBase(Type t) =>
        t == typeof(MonoBehaviour) || t == typeof(Behaviour) || t == typeof(Component) || t == typeof(UnityEngine.Object);

    static bool IsSimple(Type t) =>
        t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(Vector3) || t == typeof(Color);

    /// <summary>
    /// Floats keep at most three decimals, so 1.23456 prints as 1.235 and 2 as 2. Strings are
    /// quoted, and engine objects print their name.
    /// </summary>
    static string Format(object v) => v switch
    {
        null => "null",
        float f => f.ToString("0.###", CultureInfo.InvariantCulture),
        string s => "\"" + s + "\"",
        UnityEngine.Object o => o.name,
        _ => Convert.ToString(v, CultureInfo.InvariantCulture),
    };
}
