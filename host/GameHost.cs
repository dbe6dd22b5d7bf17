// The host's command runner: does Unity's part for the game's scripts. It registers the scene
// builders, loads a scene, runs the frame loop and carries out a player's commands, printing what
// they show. The program (Program.cs) and the tests use it alike.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;

public static class GameHost
{
    /// <summary>The scene that the program starts on.</summary>
    public const string FirstScene = "Splash";

    /// <summary>
    /// Registers each scene's builder: every class here named *Scene, with the name that the code
    /// loads it under (its const Name) and a static Build() that creates the scene's objects.
    /// </summary>
    static void RegisterScenes()
    {
        foreach (Type t in typeof(GameHost).Assembly.GetTypes().Where(t => t.Name.EndsWith("Scene") && t.GetField("Name") != null))
            Engine.RegisterScene((string)t.GetField("Name").GetValue(null), (Action)Delegate.CreateDelegate(typeof(Action), t.GetMethod("Build")));
    }

    /// <summary>In the background (from pause to resume) the game runs no frames, as on a phone.</summary>
    public static bool Paused { get; private set; }

    /// <summary>Clears the engine's state; frames last fixedStep seconds of game time, or real time when 0.</summary>
    public static void Reset(float fixedStep = 0f)
    {
        Paused = false;
        Engine.Reset();
        Engine.FixedStep = fixedStep;
        RegisterScenes();
        Resources.folder = Path.Combine(RepositoryRoot(), "src", "Resources");
    }

    /// <summary>Loads the scene and runs its first frame; returns what that printed.</summary>
    public static string Load(string scene)
    {
        return Capture(() => { Engine.LoadSceneNow(scene); Engine.Frame(); });
    }

    public static void Start(string scene, float fixedStep = 0f)
    {
        Reset(fixedStep);
        Load(scene);
    }

    static string RepositoryRoot()
    {
        var dir = new DirectoryInfo(AppContext.BaseDirectory);
        while (dir != null && !File.Exists(Path.Combine(dir.FullName, "Game.sln"))) dir = dir.Parent;
        return dir == null ? Directory.GetCurrentDirectory() : dir.FullName;
    }

    /// <summary>Runs one command and returns what it printed (the log included).</summary>
    public static string Run(string command)
    {
        return Capture(() => Execute(command.Trim()));
    }

    static string Capture(Action action)
    {
        TextWriter console = Console.Out;
        var captured = new StringWriter();
        Console.SetOut(new Tee(console, captured));
        try { action(); }
        finally { Console.SetOut(console); }
        return captured.ToString();
    }

    static void Execute(string command)
    {
        string[] words = command.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        string rest = command.Substring(words[0].Length).Trim();
        switch (words[0])
        {
            case "show": Show(rest); break;
            case "tap": Tap(rest); break;
            case "wait": if (Paused) Thread.Sleep((int)(Number(words[1]) * 1000)); else Engine.RunFor(Number(words[1])); break;
            case "swipe":
                Swipe(new Vector3(Number(words[1]), Number(words[2])), new Vector3(Number(words[3]), Number(words[4])), Number(words[5]));
                break;
            case "type": Type(rest); break;
            case "key": Input.PressKey(rest); Engine.Frame(); break;
            case "pause": Engine.SendToAll("OnApplicationPause", true); Paused = true; break;
            case "resume": Paused = false; Engine.SendToAll("OnApplicationPause", false); Engine.Frame(); break;
            case "quit": Engine.SendToAll("OnApplicationQuit"); break;
            default: Console.WriteLine("Commands: tap PATH, type PATH: TEXT, swipe X1 Y1 X2 Y2 SECONDS, wait SECONDS, show [PATH], key NAME, pause, resume, quit"); break;
        }
    }

    static float Number(string word) { return float.Parse(word, CultureInfo.InvariantCulture); }

    // The screen: every active object under the path, with its text; "[tap]" marks what a tap reaches.
    static void Show(string path)
    {
        var roots = path.Length == 0
            ? Engine.AllGameObjects().Where(g => g.transform.parent == null && g.activeInHierarchy).ToList()
            : new[] { Engine.FindActive(path) }.Where(g => g != null).ToList();
        if (roots.Count == 0) Console.WriteLine(path.Length == 0 ? "Nothing is active" : "Nothing active at " + path);
        foreach (GameObject root in roots)
            foreach (GameObject go in Engine.Subtree(root).Where(g => g.activeInHierarchy))
            {
                var line = new StringBuilder(PathOf(go));
                string text = go.GetComponents<UnityEngine.UI.InputField>().Select(i => i.text)
                    .Concat(go.GetComponents<UnityEngine.UI.Text>().Where(t => t.enabled).Select(t => t.text)).FirstOrDefault();
                if (!string.IsNullOrEmpty(text)) line.Append(": \"").Append(text.Replace("\n", "\\n")).Append('"');
                if (Handlers(go).Any()) line.Append(" [tap]");
                Console.WriteLine(line);
            }
    }

    static string PathOf(GameObject go)
    {
        string path = go.name;
        for (Transform t = go.transform.parent; t != null; t = t.parent) path = t.name + "/" + path;
        return path;
    }

    static IEventSystemHandler[] Handlers(GameObject go)
    {
        return go.GetComponents<IEventSystemHandler>().Where(h => !(h is Behaviour b) || b.enabled).ToArray();
    }

    // A tap presses and releases the mouse; the release goes to the first object, from the one at
    // the path up, that handles pointer events.
    static void Tap(string path)
    {
        GameObject go = Active(path);
        if (go == null) { Console.WriteLine("Nothing active at " + path); return; }
        while (go != null && Handlers(go).Length == 0) go = go.transform.parent == null ? null : go.transform.parent.gameObject;
        Input.SetMouse(Input.mousePosition, true);
        Engine.Frame();
        Input.SetMouse(Input.mousePosition, false);
        if (go == null) { Engine.Frame(); return; }
        var data = new PointerEventData(null) { pointerPress = go };
        foreach (var h in Handlers(go).OfType<IPointerDownHandler>()) h.OnPointerDown(data);
        foreach (var h in Handlers(go).OfType<IPointerUpHandler>()) h.OnPointerUp(data);
        foreach (var h in Handlers(go).OfType<IPointerClickHandler>()) h.OnPointerClick(data);
        Engine.Frame();
    }

    // The active object at the path; "PATH#N" is the Nth of the active objects of that name under
    // the path's parent (copies that the scripts name alike), from 1, and "PATH#N/CHILD" a child of it.
    static GameObject Active(string path)
    {
        int mark = path.LastIndexOf('#');
        if (mark < 0) return Engine.FindActive(path);
        string at = path.Substring(0, mark);
        int end = (path + "/").IndexOf('/', mark);
        GameObject parent = Engine.FindActive(at.Substring(0, Math.Max(at.LastIndexOf('/'), 0)));
        string name = at.Substring(at.LastIndexOf('/') + 1);
        GameObject row = parent == null ? null : parent.transform.Cast<Transform>().Select(t => t.gameObject)
            .Where(g => g.name == name && g.activeInHierarchy).ElementAtOrDefault(int.Parse(path.Substring(mark + 1, end - mark - 1)) - 1);
        return row == null ? null : Engine.Subtree(row).FirstOrDefault(g => g.activeInHierarchy && PathOf(g) == PathOf(row) + path.Substring(end));
    }

    // "PATH: TEXT" (as show prints it): the text typed into the input field at the path.
    static void Type(string rest)
    {
        int mark = rest.IndexOf(": ");
        GameObject go = mark < 0 ? null : Active(rest.Substring(0, mark));
        if (go == null) { Console.WriteLine("Nothing active at " + rest); return; }
        go.GetComponent<UnityEngine.UI.InputField>().text = rest.Substring(mark + 2);
        Engine.Frame();
    }

    // The mouse held down and moved in a straight line, frame by frame, then released.
    static void Swipe(Vector3 from, Vector3 to, float seconds)
    {
        Input.SetMouse(from, true);
        Engine.Frame();
        float start = Time.time;
        while (Time.time - start < seconds)
        {
            Engine.RunFor(0.001f);
            Input.SetMouse(Vector3.Lerp(from, to, (Time.time - start) / seconds), true);
        }
        Input.SetMouse(to, false);
        Engine.Frame();
    }

    class Tee : TextWriter
    {
        readonly TextWriter a, b;
        public Tee(TextWriter a, TextWriter b) { this.a = a; this.b = b; }
        public override Encoding Encoding { get { return a.Encoding; } }
        public override void Write(char value) { lock (this) { a.Write(value); b.Write(value); } }
        public override void Write(string value) { lock (this) { a.Write(value); b.Write(value); } }
        public override void WriteLine(string value) { lock (this) { a.WriteLine(value); b.WriteLine(value); } }
    }
}
