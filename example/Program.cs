// The start: does the engine's part for the scripts in src/. It makes the scenes in code, since scene
// files are not written, then runs the commands typed on standard input, one a line.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
    static GameObject TrackPiece, CountDown;

    public static void Main()
    {
        Boot();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Run(line);
        }
    }

    // Makes what outlives the scenes, registers the scenes and loads scene 0.
    public static void Boot()
    {
        // Engine.Reset destroys every object, kept ones too, and clears prefs, so Boot can run
        // again, as each test does, and start from nothing.
        Engine.Reset();
        // It is made before any scene: AddComponent wakes it at once, its Awake marks it kept, and
        // so it outlives the load of scene 0 below and every later load.
        Make("CustomizedRampHolder").AddComponent<CustomizedRampHolder>();
        // Prefabs are kept under an inactive holder, so that their copies are active.
        GameObject prefabs = Make("Prefabs");
        prefabs.SetActive(false);
        // LoadScene destroys only root objects that are not kept, so without this the prefabs
        // would go with the first scene change.
        Object.DontDestroyOnLoad(prefabs);
        TrackPiece = Piece("TrackPiece", prefabs.transform);
        CountDown = Make("CountDown", prefabs.transform);
        // Only build indexes 0 and 6 exist; a load of any other index fails in the dictionary
        // lookup, which Run reports as a bad command.
        Engine.Scenes[0] = Editor;
        Engine.Scenes[6] = Gameplay;
        SceneManager.LoadScene(0);
    }

    /// <summary>
    /// The position is set before the parent, and the parent setter keeps the world position, so x,
    /// y and z are world coordinates: BaseRamp1 at (50, 0, -10) under StartPoint at (50, 0, 0) ends
    /// up at local (0, 0, -10).
    /// </summary>
    static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
    {
        var go = new GameObject(name);
        go.transform.position = new Vector3(x, y, z);
        go.transform.parent = parent;
        return go;
    }

    static GameObject Trigger(GameObject go)
    {
        var box = go.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = new Vector3(8, 4, 2);
        return go;
    }

    // A piece 10 units long, with its checkpoint halfway.
    static GameObject Piece(string name, Transform parent = null)
    {
        GameObject piece = Make(name, parent);
        var sockets = piece.AddComponent<TrackSocketHolder>();
        sockets.PrevPointRef = Make("PrevPoint", piece.transform).transform;
        sockets.NextPointRef = Make("NextPoint", piece.transform, 0, 0, 10).transform;
        // The trigger sits at z 5, so a car placed at it lies inside the box; PrevPoint at z 0 and
        // NextPoint at z 10 are the sockets that the editor's attach uses.
        Trigger(Make("CheckPoint", piece.transform, 0, 0, 5)).AddComponent<CheckPoint>();
        return piece;
    }

    // Scene 0, the track editor.
    static void Editor()
    {
        // This is the scene's own first piece, not a copy of TrackPiece; it also carries
        // FirstTrack and starts as the editor's current piece.
        GameObject first = Piece("FirstTrack");
        var editor = Make("TrackEditor").AddComponent<AdditionalWorks>();
        editor.TrackPrefab = TrackPiece;
        editor.FirstTrack = first.AddComponent<FirstTrack>();
        editor.FirstTrack.CountDownPrefab = CountDown;
        editor.Ramp = first.transform;
        Transform canvas = Make("Canvas").transform;
        editor.PlusBtn = Make("PlusBtn", canvas);
        editor.MinusBtn = Make("MinusBtn", canvas);
        editor.MinusBtn.SetActive(false);
        editor.AttachBtn = Make("AttachBtn", canvas);
        editor.DoneBtn = Make("DoneBtn", canvas);
        editor.RCCcam = Make("RCCcam");
        editor.OtherCam = Make("OtherCam");
        editor.OtherCamTarget = Make("OtherCamTarget");
        GameObject shine = Make("Shine", canvas);
        var animation = shine.AddComponent<SpriteShineAnimation>();
        animation.ToShine = shine.AddComponent<Image>();
        animation.speed = 0.5f;
        Make("ResetScene").AddComponent<RCC_ResetScene>();
    }

    // Scene 6, gameplay: twelve levels of two objectives each.
    static void Gameplay()
    {
        var handler = Make("RampObjectiveHandler").AddComponent<RampObjectiveHandler>();
        handler.StartPoint = Make("StartPoint", null, 50, 0, 0).transform;
        Make("BaseRamp1", handler.StartPoint, 50, 0, -10);
        Make("BaseRamp2", handler.StartPoint, 50, 0, -20);
        handler.AllObjectives = new Level[12];
        for (int i = 0; i < 12; i++)
        {
            Level level = handler.AllObjectives[i] = new Level { All = new Objective[2], TotalCheckPoints = i < 10 ? 1 : 2 };
            // Level 0 is Intro, levels 10 and 11 are Custom, and levels 1 to 9 cycle through the
            // enum values 2, 3 and 1: level 4 gives 1 + 4 % 3 = 2.
            level.type = i == 0 ? ObjectiveType.Intro : i < 10 ? (ObjectiveType)(1 + i % 3) : ObjectiveType.Custom;
            for (int j = 0; j < 2; j++)
            {
                string name = "Level" + i + "Objective" + j;
                // A Custom level's first ramp is the built track, put in by RampObjectiveHandler.Start.
                GameObject ramp = i >= 10 && j == 0 ? null : Make(name + "Ramp", null, -100 - 30 * j, 0, 30 * i);
                // Objective j sits at x -100 - 30j and level i at z 30i, with its gate 5 further
                // along z and its sign 10 along x: level 1's gates are at (-100, 0, 35) and (-130,
                // 0, 35).
                GameObject gate = Trigger(Make(name + "Gate", null, -100 - 30 * j, 0, 30 * i + 5));
                gate.AddComponent<CheckPoint>();
                GameObject sign = Make(name + "Sign", null, -90 - 30 * j, 0, 30 * i);
                level.All[j] = new Objective { Ramp = ramp, AsociatedObjects = new[] { new AssociatedObject { AObject = gate, DisableOnNext = true }, new AssociatedObject { AObject = sign } } };
                new[] { ramp, gate, sign }.Where(go => go != null).ToList().ForEach(go => go.SetActive(false));
            }
        }
        handler.AllObjectives[0].Intro = Make("Intro").AddComponent<Image>();
        handler.AllObjectives[0].Intro.enabled = false;
        GameObject fade = Make("Fade");
        handler.toFade = fade.AddComponent<Image>();
        handler.toFade.color = new Color(0, 0, 0, 0);
        fade.SetActive(false);
        handler.CustomBtns = new[] { Make("NewTrackBtn"), Make("EditTrackBtn") };
        handler.CustomBtns.ToList().ForEach(button => button.SetActive(false));
        Make("GamePlayHandler").AddComponent<GamePlayHandler>();
        GameObject car = Make("Car", null, 50, 0, 0);
        car.AddComponent<RCC_CarControllerV3>();
        car.AddComponent<BoxCollider>().size = new Vector3(2, 1, 4);
        var zones = Make("BrakeZones").AddComponent<RCC_AIBrakeZonesContainer>();
        for (int i = 1; i <= 2; i++)
        {
            // The zones sit at (-50, 0, 40) and (-50, 0, 80) with the 8 by 4 by 2 trigger box,
            // which are the cubes the gizmo test expects.
            GameObject zone = Trigger(Make("BrakeZone" + i, zones.transform, -50, 0, 40 * i));
            zone.AddComponent<RCC_AIBrakeZone>();
            zones.brakeZones.Add(zone.transform);
        }
        Make("ResetScene").AddComponent<RCC_ResetScene>();
    }

    // A command it does not know, or with a bad number, is said so and skipped.
    public static void Run(string line)
    {
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0)
        {
            return;
        }
        Console.WriteLine("> " + line);
        try
        {
            switch (w[0])
            {
                case "load":
                    SceneManager.LoadScene(int.Parse(w[1]));
                    return;
                case "pref":
                    PlayerPrefs.SetInt(w[1], int.Parse(w[2]));
                    return;
                // Words after the method name become int arguments, and Engine.Send picks the
                // overload by their runtime types: "click RampObjectiveHandler InitObjeiveMech 1"
                // calls a method taking one int.
                case "click":
                    // As a button's OnClick: the method of the active component of that type.
                    object[] args = w.Skip(3).Select(a => (object)int.Parse(a)).ToArray();
                    // This takes the first enabled Behaviour of the named type on an active
                    // object, in Engine.Objects order, so a disabled or hidden one is passed over.
                    Behaviour target = Engine.Objects.Where(go => go.activeInHierarchy).SelectMany(go => go.GetComponents<Behaviour>())
                        .FirstOrDefault(b => b.enabled && b.GetType().Name == w[1]);
                    // With no such component, or no method matching the arguments, control falls
                    // out of the switch to the unknown-command message.
                    if (target != null && Engine.Send(target, w[2], args))
                    {
                        return;
                    }
                    break;
                case "key":
                    // The release is cleared at the end of the next frame, so Input.GetKeyUp sees
                    // it only during the first frame of the following wait.
                    Engine.ReleaseKey(Enum.Parse<KeyCode>(w[1]));
                    return;
                case "drive":
                    Object.FindObjectOfType<RCC_CarControllerV3>().transform.position = new Vector3(Number(w[1]), Number(w[2]), Number(w[3]));
                    return;
                case "wait":
                    // Seconds are rounded to tenths and run as frames of 0.1 s: "wait 2.5" gives
                    // 25 frames, and "wait 0.04" gives none.
                    for (int i = (int)Math.Round(Number(w[1]) * 10); i > 0; i--)
                    {
                        Engine.Frame(0.1f);
                    }
                    return;
                case "gizmos":
                    Engine.DrawGizmos();
                    return;
                case "show":
                    Engine.Objects.Where(go => go.transform.parent == null).ToList().ForEach(go => Show(go.transform, ""));
                    return;
            }
            Console.WriteLine("unknown command, skipped: " + line);
        }
        catch (Exception e)
        {
            // Missing words, bad numbers, unknown key names and unregistered scenes all end here;
            // the line is skipped and the next one runs.
            Console.WriteLine("bad command, skipped: " + line + " (" + e.Message + ")");
        }
    }

    static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    static void Show(Transform t, string indent)
    {
        GameObject go = t.gameObject;
        Console.WriteLine($"{indent}{go.name} {(go.activeSelf ? "active" : "inactive")} {t.position} {t.rotation.eulerAngles}");
        // Skip(1) leaves out the Transform, which the GameObject constructor attaches first; only
        // public fields of primitive or enum type are printed, in invariant format.
        foreach (Component c in go.GetComponents<Component>().Skip(1))
        {
            var fields = c.GetType().GetFields().Where(f => f.FieldType.IsPrimitive || f.FieldType.IsEnum);
            Console.WriteLine($"{indent}  [{c.GetType().Name}]" + string.Concat(fields.Select(f => FormattableString.Invariant($" {f.Name}={f.GetValue(c)}"))));
        }
        for (int i = 0; i < t.childCount; i++)
        {
            Show(t.GetChild(i), indent + "  ");
        }
    }
}
