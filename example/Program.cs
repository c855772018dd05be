// The start: does the host's part. It builds the scene, runs a frame so that every Start has run, then
// reads lines from standard input until it ends: "Type.Method [arg ...]", "wait SECONDS" and "show".
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        GameScene.Build();
        Engine.Frame();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                continue;
            }
            if (words[0] == "wait")
            {
                Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
            }
            else if (words[0] == "show")
            {
                Show();
            }
            else
            {
                Call(words[0].Split('.'), words.Skip(1).ToArray());
            }
        }
    }

    /// <summary>
    /// A public method, or an engine message such as OnTriggerEnter, of the scene's component of that
    /// type, or a static method; a component-typed argument names the GameObject that holds it.
    /// </summary>
    static void Call(string[] name, string[] args)
    {
        Type type = typeof(LivingRoom).Assembly.GetTypes().Concat(typeof(Engine).Assembly.GetTypes()).FirstOrDefault(t => t.Name == name[0]);
        MethodInfo method = name.Length != 2 ? null : type?.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static)
            .FirstOrDefault(m => m.Name == name[1] && m.GetParameters().Length == args.Length);
        if (method == null)
        {
            Console.WriteLine("No such type or method: " + string.Join(".", name));
            return;
        }
        object[] values = method.GetParameters().Select((p, i) => typeof(Component).IsAssignableFrom(p.ParameterType)
            ? Engine.objects.First(o => o.name == args[i]).GetComponent(p.ParameterType)
            : Convert.ChangeType(args[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
        method.Invoke(method.IsStatic ? null : Engine.Find(type), values);
    }

    static void Show()
    {
        foreach (GameObject shown in Engine.objects.Where(o => Shown(o.transform)))
        {
            Text text = shown.GetComponent<Text>();
            Sprite sprite = shown.GetComponent<Image>()?.sprite;
            Console.WriteLine(shown.name + (text != null ? ": " + text.text : "") + (sprite != null ? " [" + sprite.name + "]" : ""));
        }
        foreach (var pref in Engine.prefs)
        {
            Console.WriteLine(pref.Key + " = " + pref.Value);
        }
    }

    static bool Shown(Transform transform) => transform == null
        || transform.gameObject.activeSelf && transform.localScale.x * transform.localScale.y * transform.localScale.z != 0 && Shown(transform.parent);
}
