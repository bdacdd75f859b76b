// The start: does Unity's part for the client. It builds the project context and the login scene
// from the game's installers, runs frames, loads the scene the game asks for, and reads commands
// on standard input in place of the device's input and screen.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using UniRx;
using UnityEngine;
using Zenject;

public static class Program
{
    // The scene loaded last.
    public static SceneContext Scene { get; private set; }

    public static void Main(string[] args)
    {
        Start(args.Length > 0 ? args[0] : "Assets");
        for (string line; (line = Console.ReadLine()) != null;)
        {
            var words = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                continue;
            try
            {
                Run(words);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }
    }

    // The project context from the game's installer, then the login scene, with its first frame.
    public static void Start(string dataPath)
    {
        Application.dataPath = Path.GetFullPath(dataPath);
        Context.Create<ProjectContext>(typeof(GameInstaller));
        Engine.SceneLoadRequested += LoadScene;
        LoadScene(UnitySceneManager.LoginSceneName);
        Engine.RunFrame();
    }

    // A scene is its context: the login scene, or a map scene for any other name.
    public static void LoadScene(string name)
    {
        Scene = Context.Create<SceneContext>(name == UnitySceneManager.LoginSceneName ? typeof(LoginSceneInstaller) : typeof(MainGameSceneInstaller));
    }

    public static void Run(string[] words)
    {
        switch (words[0])
        {
            case "frames":
                // At a device's pace, 30 frames a second, so the servers' replies arrive meanwhile.
                for (int i = words.Length > 1 ? int.Parse(words[1]) : 1; i > 0; i--, Thread.Sleep(33))
                    Engine.RunFrame();
                break;
            case "click":
                // A path may hold spaces, as NGUI's "Scroll View" does: the rest of the line, less a
                // screen point at its end, where the click then touches.
                var rest = string.Join(" ", words, 1, words.Length - 1).Split(' ');
                if (rest.Length > 2 && float.TryParse(rest[^2], out var x) && float.TryParse(rest[^1], out var y))
                {
                    UICamera.currentTouch.pos = new Vector2(x, y);
                    rest = rest[..^2];
                }
                UICamera.Click(Find(string.Join(" ", rest)));
                Engine.RunFrame();
                break;
            // A tap on the screen at a point that no widget takes: the world under it.
            case "tap":
                UICamera.Tap(new Vector2(float.Parse(words[1]), float.Parse(words[2])));
                Engine.RunFrame();
                break;
            case "press":
                var pressed = Find(words[1]);
                UICamera.Press(pressed, true);
                UICamera.Press(pressed, false);
                Engine.RunFrame();
                break;
            case "type":
                Find(words[1]).GetComponent<UIInput>().value = words.Length > 2 ? words[2] : "";
                Engine.RunFrame();
                break;
            case "drag":
                UICamera.Drag(Find(words[1]), new Vector2(float.Parse(words[2]), 0f));
                Engine.RunFrame();
                break;
            case "submit":
                UICamera.Submit(Find(words[1]));
                Engine.RunFrame();
                break;
            case "views":
                PrintViews();
                break;
            case "quit":
                Environment.Exit(0);
                break;
            default:
                Console.WriteLine("commands: frames [N] | click PATH [X Y] | tap X Y | press PATH | type PATH TEXT | submit PATH | drag PATH DX | views | quit");
                break;
        }
    }

    static GameObject Find(string path) => GameObject.Find("/" + path.TrimStart('/')) ?? throw new ArgumentException("no active object at " + path);

    // Every visible view under a UIViews root, with its labels, inputs and buttons.
    static void PrintViews()
    {
        foreach (var root in new[] { GameObject.Find("/UIViews"), GameObject.Find("/ProjectContext/UIViews") }.Where(r => r != null))
            foreach (Transform view in root.transform)
            {
                if (!view.gameObject.activeInHierarchy)
                    continue;
                Console.WriteLine(PathOf(view.transform));
                foreach (var label in view.GetComponentsInChildren<UILabel>())
                    Console.WriteLine($"  {PathOf(label.transform)} \"{label.text}\"");
                foreach (var input in view.GetComponentsInChildren<UIInput>())
                    Console.WriteLine($"  {PathOf(input.transform)} input \"{input.value}\"");
                foreach (var button in view.GetComponentsInChildren<UIButton>())
                    Console.WriteLine($"  {PathOf(button.transform)} button");
            }
        // Then each actor in the world: its unit, and the model that stands for it and where, and
        // the labels of the shown panels that follow it.
        var actors = Scene.Container.Resolve<IActorResources>();
        foreach (var actor in actors.GetActorQuidList().Select(actors.Find))
        {
            Console.WriteLine($"actor {actor.ActorUnit.UnitType} {actor.ActorUnit.Quid} \"{actor.ActorUnit.Name}\" class {actor.ActorUnit.ClassNo} HP {actor.ActorUnit.HP} model {actor.Model.GameObject?.name} at {actor.Model.GameObject?.transform.position}");
            foreach (var panel in actor.Container.Resolve<List<IActorController>>().OfType<ActorComponent>().Where(p => p.FrameTransform != null && p.FrameTransform.gameObject.activeInHierarchy))
                foreach (var label in panel.FrameTransform.GetComponentsInChildren<UILabel>())
                    Console.WriteLine($"  {PathOf(label.transform)} \"{label.text}\"");
        }
        // Then the models shown on the UI's model layer: a quest dialogue's NPC.
        foreach (var model in UnityEngine.Object.FindObjectsOfType<ActorIdentifier>().Where(m => m.gameObject.layer == LayerMask.NameToLayer("UIModel")))
            Console.WriteLine($"dialogue actor class {model.Resolve<IUnit>().ClassNo} model {model.name} at {model.transform.position}");
    }

    static string PathOf(Transform t) => t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
}
