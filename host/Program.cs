// The start: a console host that plays Unity's part. It builds what the first scene holds (a main camera,
// a camera tagged UI, the splash screen and the singletons it starts), runs frames and reads commands,
// one a line, from standard input: wait S | click Component.Method [N|value] | key Escape | focus true|false | screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static int Main(string[] args)
    {
        // The data directory defaults to a fixed folder under the temp path; --data replaces it.
        string data = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "egg-hatch-data");
        // The loop stops one short of the end so args[i + 1] exists. A flag given last with no
        // value is ignored, and a repeated --data keeps its later value. A --seed that is not an
        // integer throws here, outside any catch, and ends the program.
        for (int i = 0; i + 1 < args.Length; i++)
        {
            if (args[i] == "--seed") UnityEngine.Random.InitState(int.Parse(args[i + 1]));
            if (args[i] == "--data") data = args[i + 1];
        }
        // Set before Boot so everything the scene creates sees the chosen directory.
        Application.persistentDataPath = data;
        Boot();

        string line;
        // QuitRequested is checked before each read, so a quit raised by a command stops the loop
        // at once; end of input also stops it.
        while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
        {
            // Only spaces split words, and runs of spaces count as one, so an all-space line is
            // skipped.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            // Any exception from a command, such as 'wait' with no number, prints one error line
            // and reading goes on.
            try { Run(words); }
            catch (Exception e) { Console.WriteLine("error: " + e.Message); }
        }
        EngineHost.Quit();
        return 0;
    }

    public static void Boot()
    {
        SceneManager.SetActive("SplashScreen");
        Camera("Main Camera", "MainCamera");
        Camera("UI Camera", "UI");
        // The singletons are instantiated first so the splash screen gets the live copy, not the
        // prefab.
        GameObject singletons = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Prefabs/SingletonsParent"));
        GameObject splash = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Prefabs/SplashScreen"));
        splash.GetComponent<UISplashScreen>().SingletonsParent = singletons;
    }

    static void Camera(string name, string tag)
    {
        GameObject go = new GameObject(name) { tag = tag };
        go.AddComponent<Camera>();
        UnityEngine.Object.DontDestroyOnLoad(go);
    }

    static void Run(string[] w)
    {
        switch (w[0])
        {
            case "wait": EngineHost.RunSeconds(float.Parse(w[1], CultureInfo.InvariantCulture)); break;
            // Enum.Parse is case-sensitive, so 'escape' throws and prints an error. After the
            // release, one frame runs so scripts can see it.
            case "key": EngineHost.KeyUp((KeyCode)Enum.Parse(typeof(KeyCode), w[1])); EngineHost.Step(); break;
            // Only sends the message; no frame runs.
            case "focus": EngineHost.Broadcast("OnApplicationFocus", bool.Parse(w[1])); break;
            case "click": Click(w); break;
            case "screen": Screen(); break;
            default: Console.WriteLine("error: unknown command " + w[0]); break;
        }
    }

    // Objects in hierarchy order: roots in creation order, then each one's children depth first.
    static IEnumerable<GameObject> Hierarchy()
    {
        foreach (GameObject root in EngineHost.AllObjects().Where(g => g.transform.parent == null))
            foreach (GameObject g in Below(root)) yield return g;
    }

    static IEnumerable<GameObject> Below(GameObject go)
    {
        // An inactive object ends the walk, so its children are left out even if they are active.
        if (!go.activeInHierarchy) yield break;
        yield return go;
        foreach (Transform child in go.transform)
            foreach (GameObject g in Below(child.gameObject)) yield return g;
    }

    static void Click(string[] w)
    {
        // A target with no dot has no target[1]; that surfaces as an error line from Main's catch.
        string[] target = w[1].Split('.');
        // Matches the type's short name on active objects only, in hierarchy order.
        Component[] found = Hierarchy().SelectMany(g => g.GetComponents<Component>())
            .Where(c => c.GetType().Name == target[0]).ToArray();
        // Only public methods are found, and only on the first match's type; a parameterless
        // overload is preferred, else the first one with that name.
        MethodInfo[] methods = found.Length == 0 ? new MethodInfo[0] : found[0].GetType().GetMethods()
            .Where(m => m.Name == target[1]).ToArray();
        MethodInfo method = methods.FirstOrDefault(m => m.GetParameters().Length == 0) ?? methods.FirstOrDefault();
        int index = 0;
        object[] arguments = new object[0];
        // For a one-parameter method, the third word is converted to the parameter type and the
        // call goes to the first match. Otherwise the third word is a 1-based index: 'click X.Y 2'
        // gives index 1, the second match.
        if (method != null && method.GetParameters().Length == 1)
            arguments = new[] { Convert.ChangeType(w[2], method.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) };
        else if (w.Length > 2) index = int.Parse(w[2]) - 1;
        // With two matches, 'click X.Y 3' gives index 2, which is not below 2, so an error prints
        // instead of a call.
        if (method == null || index >= found.Length)
        {
            Console.WriteLine("error: no active " + w[1] + (w.Length > 2 ? " " + w[2] : ""));
            return;
        }
        // DoNotWrapExceptions lets the method's own exception message reach Main instead of a
        // TargetInvocationException.
        method.Invoke(found[index], BindingFlags.DoNotWrapExceptions, null, arguments, null);
    }

    static void Screen()
    {
        // A UI_ object nested in another also appears in Hierarchy, so it gets its own block; that
        // is why Own skips it.
        foreach (GameObject go in Hierarchy().Where(g => g.name.StartsWith("UI_") || g.GetComponent<UISplashScreen>() != null))
        {
            Console.WriteLine("[" + go.name + "]");
            foreach (GameObject part in Own(go))
            {
                foreach (Text t in part.GetComponents<Text>().Where(t => t.enabled))
                    Console.WriteLine("  " + part.name + ": " + t.text);
                // The fill prints with at most two decimals: 0.5 gives 0.5, 1 gives 1, 0.333 gives
                // 0.33.
                foreach (Image i in part.GetComponents<Image>().Where(i => i.enabled && i.type == Image.Type.Filled))
                    Console.WriteLine("  " + part.name + ": fill " + i.fillAmount.ToString("0.##", CultureInfo.InvariantCulture));
                foreach (Slider s in part.GetComponents<Slider>())
                    Console.WriteLine("  " + part.name + ": " + s.value.ToString(CultureInfo.InvariantCulture) + "/" + s.maxValue.ToString(CultureInfo.InvariantCulture));
            }
        }
        Console.WriteLine("[end]");
    }

    // The object and its active children, leaving out nested UI_ objects (they print as blocks of their own).
    static IEnumerable<GameObject> Own(GameObject go)
    {
        yield return go;
        foreach (Transform child in go.transform)
            if (child.gameObject.activeInHierarchy && !child.name.StartsWith("UI_"))
                foreach (GameObject g in Own(child.gameObject)) yield return g;
    }
}
