// The start: does Unity's part for the game. It registers the six scenes, starts the first, runs
// frames and reads typed commands from standard input, one a line (see README).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Program
{
    static readonly string[] g_arrScene = { "ScenePermission", "SceneIntro", "SceneLogin", "SceneLobby", "SceneLoading", "ScenePlay" };

    public static int Main(string[] args)
    {
        // Only "--data <dir>" is read. The loop stops one short of the end, so a trailing "--data"
        // with no value is ignored, and the directory is made absolute before any scene runs.
        for (int i = 0; i + 1 < args.Length; i++)
            if (args[i] == "--data") Application.persistentDataPath = System.IO.Path.GetFullPath(args[++i]);

        Start();
        string strLine;
        // Commands run one line at a time until input ends or a quit is requested. When input ends
        // first, Application.Quit is still called below.
        while (!EngineLoop.quitRequested && null != (strLine = Console.ReadLine()))
            Command(strLine);
        if (!EngineLoop.quitRequested) Application.Quit();
        return 0;
    }

    // Registers the scenes (each a root object with its LJScene* controller, plus the main camera) and loads the first.
    public static void Start()
    {
        foreach (string strScene in g_arrScene)
        {
            string strName = strScene;
            // The builder is stored under the scene's name. When that scene is built, it makes the
            // camera rig and a root object named after the scene, which carries the controller
            // "LJ" + name: ScenePlay gets LJScenePlay.
            EngineLoop.RegisterScene(strName, () =>
            {
                // The camera rig: the shake and the camera's animator sit on the main camera's parent;
                // LJMapCamera scrolls its "Screen" and "BG" children.
                GameObject goRig = new GameObject("Camera Rig");
                goRig.transform.position = new Vector3(0f, 0f, -10f);
                GameObject goCamera = new GameObject("Main Camera");
                goCamera.tag = "MainCamera";
                goCamera.AddComponent<Camera>();
                goCamera.transform.parent = goRig.transform;
                goCamera.transform.localPosition = new Vector3(0f, 3f, 0f);
                new GameObject("Screen").transform.parent = goCamera.transform;
                new GameObject("BG").transform.parent = goCamera.transform;
                goRig.AddComponent<Animator>();
                goRig.AddComponent<GCameraShakeSphere>().tmCamera = goCamera.transform;
                new GameObject(strName).AddComponent(typeof(GUIManager).Assembly.GetType("LJ" + strName));
            });
        }
        EngineLoop.LoadScene(g_arrScene[0]);
        // One frame is run so the first scene is in place before any command is read.
        EngineLoop.Step();
    }

    public static void Command(string strLine)
    {
        // Only " #" with a space before it starts a comment. "click LJUIShop#1.OnBuy" keeps its
        // index.
        int nComment = strLine.IndexOf(" #");
        if (nComment >= 0) strLine = strLine.Substring(0, nComment);
        // The line splits into the command word and at most one rest: "click A.B x y" gives
        // "click" and "A.B x y".
        string[] arr = strLine.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
        if (arr.Length == 0) return;
        string strArg = arr.Length > 1 ? arr[1].Trim() : null;
        // Any failure, such as a bad number, an unknown key or a missing type, prints one "? "
        // line, and the loop keeps going.
        try
        {
            switch (arr[0])
            {
            case "wait": EngineLoop.Run(float.Parse(strArg, CultureInfo.InvariantCulture)); break;
            // The pause after each input is in sixtieths of a second: a tap is followed by two
            // frames' worth at 60 fps, a swipe by three.
            case "tap": EngineLoop.Tap(new Vector2(Screen.width / 2f, Screen.height / 2f)); EngineLoop.Run(2f / 60f); break;
            case "swipe": Swipe(strArg); EngineLoop.Run(3f / 60f); break;
            case "key": EngineLoop.Key((KeyCode)Enum.Parse(typeof(KeyCode), strArg, true)); EngineLoop.Run(2f / 60f); break;
            case "click": Click(strArg); EngineLoop.Step(); break;
            case "screen": PrintScreen(); break;
            case "offline": EngineLoop.offline = true; break;
            case "online": EngineLoop.offline = false; break;
            case "quit": Application.Quit(); break;
            default: Console.WriteLine("? unknown command: " + arr[0]); break;
            }
        }
        catch (Exception e)
        {
            // Handlers called through reflection have their exceptions wrapped, so the inner
            // exception is the one shown.
            Console.WriteLine("? " + strLine + ": " + (e is TargetInvocationException ? e.InnerException : e));
        }
    }

    // swipe <up|down|left|right>: a press at the view's centre, a drag of 100 pixels that way, a release (a frame each).
    static void Swipe(string strDirection)
    {
        // Any other word throws, and so does no argument, since a null string matches only the
        // discard arm.
        Vector2 dir = strDirection switch
        {
            "up" => new Vector2(0f, 1f), "down" => new Vector2(0f, -1f), "left" => new Vector2(-1f, 0f), "right" => new Vector2(1f, 0f),
            _ => throw new ArgumentException("swipe up|down|left|right"),
        };
        Vector2 center = new Vector2(Screen.width / 2f, Screen.height / 2f);
        // For example, "swipe up" on an 800x480 view drags from (400,240) to (400,340), because
        // Unity's screen y grows upward.
        EngineLoop.Swipe(center, center + dir * 100f);
    }

    // The screens shown now: each active GUIBase with the texts of its active labels.
    public static void PrintScreen()
    {
        foreach (GUIBase ui in Object.FindObjectsOfType<GUIBase>())
        {
            if (!ui.gameObject.activeInHierarchy) continue;
            IEnumerable<string> texts = ui.GetComponentsInChildren<UILabel>()
                .Where(l => !string.IsNullOrEmpty(l.text) && Owner(l) == ui)
                .Select(l => l.name + "=" + l.text.Replace("\n", " "));
            Console.WriteLine("[Screen] " + ui.GetType().Name + ": " + string.Join(" | ", texts));
        }
    }

    static GUIBase Owner(Component c)
    {
        // The walk starts at the component's own object and goes up to the root. It returns null
        // when no GUIBase is found.
        for (Transform tm = c.transform; null != tm; tm = tm.parent)
            if (null != tm.GetComponent<GUIBase>()) return tm.GetComponent<GUIBase>();
        return null;
    }

    // click <Type>[#n].<Method> [arg]: calls the handler on the n-th shown object of that type, as its NGUI button would.
    static void Click(string strSpec)
    {
        string[] arr = strSpec.Split(new[] { ' ' }, 2);
        string strTarget = arr[0];
        int nDot = strTarget.LastIndexOf('.');
        // LastIndexOf keeps dots in the type part: "LJUILobby#1.OnStart Btn" gives type
        // "LJUILobby", index 1, method "OnStart" and argument "Btn".
        string strType = strTarget.Substring(0, nDot), strMethod = strTarget.Substring(nDot + 1);
        int nIndex = 0, nHash = strType.IndexOf('#');
        if (nHash >= 0) { nIndex = int.Parse(strType.Substring(nHash + 1)); strType = strType.Substring(0, nHash); }

        Type type = typeof(GUIManager).Assembly.GetType(strType) ?? throw new ArgumentException("no type " + strType);
        // The index counts only active objects of the type or its subclasses.
        MonoBehaviour[] arrShown = Object.FindObjectsOfType<MonoBehaviour>().Where(c => type.IsInstanceOfType(c) && c.gameObject.activeInHierarchy).ToArray();
        if (nIndex >= arrShown.Length) throw new InvalidOperationException(strType + "#" + nIndex + " is not shown");
        Component target = arrShown[nIndex];

        MethodInfo method = type.GetMethod(strMethod, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
            ?? throw new MissingMethodException(strType, strMethod);
        ParameterInfo[] arrParam = method.GetParameters();
        object[] arrValue = new object[arrParam.Length];
        // Only the first parameter takes the command's argument. Any further parameters stay null.
        if (arrParam.Length > 0) arrValue[0] = Argument(arrParam[0].ParameterType, arr.Length > 1 ? arr[1] : null, target);
        method.Invoke(target, arrValue);
    }

    static object Argument(Type type, string strArg, Component target)
    {
        if (type == typeof(GameObject))
        {
            // For a GameObject parameter, the argument is a child path under the target. No
            // argument, or a path that is not found, gives the target's own object.
            Transform tm = null == strArg ? null : target.transform.Find(strArg);
            return null != tm ? tm.gameObject : target.gameObject;
        }
        // With no argument, value types get their default (0, false) and reference types get null.
        if (null == strArg) return type.IsValueType ? Activator.CreateInstance(type) : null;
        if (type.IsEnum) return Enum.Parse(type, strArg, true);
        // Numbers are read with a dot whatever the culture, so "1.5" for a float parameter gives
        // 1.5.
        return Convert.ChangeType(strArg, type, CultureInfo.InvariantCulture);
    }
}
