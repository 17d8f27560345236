// The scene file's part: makes in code the objects that the Unity scene would hold, wires their fields
// as the editor would, and hands the player's lines and clicks to them.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Scene
{
    /// <summary>Frames between two lines, so that a panel one line switched in runs before the next reaches it.</summary>
    public const int LineGap = 5;

    // Top row is +z, left column -x: '#' wall, 'O' hole, '.' floor, 'o' loose baryon, 'B' bonded baryon.
    static readonly string[] layout =
    {
        "#########",
        "#.......#",
        "#...o...#",
        "#.......#",
        "#..B...O#",
        "#.......#",
        "#.......#",
        "#.......#",
        "#########",
    };

    /// <summary>Objects are made under inactive parents and switched on once wired, so that each Awake sees its fields.</summary>
    public static void Build()
    {
        var root = Make("Scene", null, false);
        var prefabs = Make("Prefabs", null, false);

        var game = Add<Game>("Game", root);
        game.tilesets = new[]
        {
            new Tileset
            {
                tiles = new[] { Tile("Floor", World.BlockMask.None, prefabs), Tile("Wall", World.BlockMask.Wall, prefabs), Tile("Hole", World.BlockMask.Hole, prefabs) },
                decoration = new[] { Baryon("Loose Baryon", true, 30, prefabs), Baryon("Bonded Baryon", false, 50, prefabs) },
                background = new GameObject[0],
            },
        };
        var texture = new Texture2D(layout[0].Length, layout.Length);
        texture.SetPixels(layout.Reverse().SelectMany(row => row.Select(Cell)).ToArray());
        game.configurations = new[] { new WorldGenConfig { name = "Crater", layout = texture, hasSun = true } };
        var drone = Add<DroneController>("Drone", prefabs);
        Add<EnergyTankController>("Energy Tank", drone.gameObject);
        game.dronePrefab = drone.gameObject;
        game.mainCamera = Make("Main Camera", root, false);
        game.mainCamera.AddComponent<DroneCameraShading>().mat = new Material();
        Make("Sun", root).tag = "Sun";

        var creationPanel = Make("Creation Panel", root, false);
        var creation = creationPanel.AddComponent<DroneCreationController>();
        creation.camToggles = Toggles(creationPanel, out creation.cameraGroup, "Single", "BlackWhite", "Color");
        creation.cpuToggles = Toggles(creationPanel, out creation.cpuGroup, "Basic", "Advanced");
        creation.toolToggles = Toggles(creationPanel, out creation.toolGroup, "Cable", "FusionReactor", "Hammer", "Grabbers", "Refueler");
        creation.capacitySlider = Slider("Capacity", creationPanel, 10, 200, 10);
        creation.fillSlider = Slider("Fill", creationPanel, 0, 10, 0);
        creation.capacityText = Add<Text>("Capacity Text", creationPanel);
        creation.fillText = Add<Text>("Fill Text", creationPanel);
        var create = Add<Button>("Create", creationPanel);
        create.onClick.AddListener(creation.Create);
        creation.createButtonText = Add<Text>("Create Text", create.gameObject);

        var controlPanel = Make("Control Panel", root, false);
        var output = Add<OutputController>("Log", controlPanel);
        output.textField = output.gameObject.AddComponent<Text>();
        output.maxLines = 40;
        var input = Add<ParseInput>("Command", controlPanel);
        input.inputField = input.gameObject.AddComponent<InputField>();
        input.outputField = output.textField;
        var battery = Add<BatteryDisplayController>("Battery", controlPanel);
        battery.text = battery.gameObject.AddComponent<Text>();
        battery.batteryBar = (RectTransform)Make("Battery Bar", battery.gameObject, true, typeof(RectTransform)).transform;
        var list = Add<DroneSelectionListController>("Drone List", controlPanel);
        list.prefab = Make("Drone Row", list.gameObject, false, typeof(RectTransform));
        var row = list.prefab.AddComponent<DroneSelectionController>();
        list.prefab.AddComponent<Text>();
        list.prefab.AddComponent<Button>().onClick.AddListener(row.OnClick);
        Add<Button>("NewDrone", controlPanel).onClick.AddListener(game.NewDroneMode);

        var ui = Add<ToggleUI>("UI", root);
        ui.toDisplayOnCreation = new[] { creationPanel };
        ui.toDisplayOnWarp = new GameObject[0];
        ui.toDisplayOnControl = new[] { controlPanel };

        root.SetActive(true);
    }

    /// <summary>"/NAME" turns on a toggle or clicks a button, "/NAME VALUE" sets a slider, "/select N" clicks row N
    /// of the drone list; any other line is typed into the command field and ended with Enter. Only shown controls act.</summary>
    public static void Hand(string line)
    {
        if (!line.StartsWith("/"))
        {
            foreach (var field in UnityEngine.Object.FindObjectsOfType<InputField>())
            {
                field.text = line;
                field.onEndEdit.Invoke(field.text);
            }
            return;
        }
        var words = line.Substring(1).Split(' ');
        if (words[0] == "select")
        {
            var rows = UnityEngine.Object.FindObjectsOfType<DroneSelectionController>();
            if (int.TryParse(words.ElementAtOrDefault(1), out var n) && n >= 1 && n <= rows.Length)
                rows[n - 1].GetComponent<Button>().Click();
        }
        else if (words.Length > 1)
        {
            foreach (var slider in Shown<Slider>(words[0]))
                if (float.TryParse(words[1], out var value)) slider.value = value;
        }
        else
        {
            foreach (var toggle in Shown<Toggle>(words[0])) toggle.isOn = true;
            foreach (var button in Shown<Button>(words[0])) button.Click();
        }
    }

    /// <summary>The text of every shown Text, one after another.</summary>
    public static string Shown() => string.Join(Environment.NewLine, UnityEngine.Object.FindObjectsOfType<Text>().Select(t => t.text));

    public static bool Idle() => Game.instance.drones.All(d => !d.isDoing && !(d.actionQueue?.Count > 0));

    static IEnumerable<T> Shown<T>(string name) where T : Component => UnityEngine.Object.FindObjectsOfType<T>().Where(c => c.name == name);

    static GameObject Make(string name, GameObject parent, bool active = true, params Type[] components)
    {
        var go = new GameObject(name, components);
        go.transform.SetParent(parent?.transform);
        go.SetActive(active);
        return go;
    }

    static T Add<T>(string name, GameObject parent) where T : Component => Make(name, parent).AddComponent<T>();

    static GameObject Tile(string name, World.BlockMask mask, GameObject prefabs)
    {
        var block = Add<Block>(name, prefabs);
        block.blockMask = mask;
        return block.gameObject;
    }

    static GameObject Baryon(string name, bool pickupable, int joules, GameObject prefabs)
    {
        var baryon = Add<Interactible>(name, prefabs);
        baryon.pickupable = pickupable;
        baryon.joules = joules;
        baryon.gameObject.AddComponent<GentleSpin>();
        return baryon.gameObject;
    }

    // World.Gen reads bands of 20 steps of 256: red picks the tile, green the decoration (past the list: none).
    static Color Cell(char cell)
    {
        int decoration = "oB".IndexOf(cell);
        return new Color(Band(Math.Max(0, ".#O".IndexOf(cell))), Band(decoration < 0 ? 12 : decoration), 0);
    }

    static float Band(int index) => (index * 20 + 10) / 256f;

    static Toggle[] Toggles(GameObject panel, out ToggleGroup group, params string[] names)
    {
        var toggleGroup = group = Add<ToggleGroup>(names[0] + " Group", panel);
        var toggles = names.Select(name => Add<Toggle>(name, panel)).ToArray();
        foreach (var toggle in toggles) toggle.group = toggleGroup;
        toggles[0].isOn = true;
        return toggles;
    }

    static Slider Slider(string name, GameObject panel, float min, float max, float value)
    {
        var slider = Add<Slider>(name, panel);
        slider.minValue = min;
        slider.maxValue = max;
        slider.value = value;
        return slider;
    }
}
