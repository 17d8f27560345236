/*
 * Drives the drone creation panel. It maps each toggle to an enum value, then every frame reads
 * the selected toggles and battery sliders to refresh the labels and the displayed price. Create
 * reads the same inputs the same way, so the shown price matches DroneController.GetCost for the
 * drone it builds. It then gives the drone a unique name, registers it with Game and makes it the
 * active drone.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

public class DroneCreationController : MonoBehaviour
{
    const string chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
    public Toggle[] camToggles;
    public Toggle[] cpuToggles;
    public Toggle[] toolToggles;
    public Dictionary<Toggle, CameraClass> cameraOptions;
    public Dictionary<Toggle, CPUClass> cpuOptions;
    public Dictionary<Toggle, Tool> toolOptions;

    public ToggleGroup cameraGroup;
    public ToggleGroup cpuGroup;
    public ToggleGroup toolGroup;

    public Slider capacitySlider;
    public Slider fillSlider;

    public Text capacityText;
    public Text fillText;

    public Text createButtonText;

    public void Awake()
    {
        cameraOptions = new Dictionary<Toggle, CameraClass>();
        cpuOptions = new Dictionary<Toggle, CPUClass>();
        toolOptions = new Dictionary<Toggle, Tool>();
        int i = 0;
        // Toggles pair with enum values by position, in declaration order, so each array needs at
        // least as many toggles as its enum has values.
        foreach (var o in System.Enum.GetValues(typeof(CameraClass)))
        {
            cameraOptions[camToggles[i++]] = (CameraClass)o;
        }
        i = 0;
        foreach(var o in System.Enum.GetValues(typeof(CPUClass)))
        {
            cpuOptions[cpuToggles[i++]] = (CPUClass)o;
        }
        i = 0;
        foreach (var o in System.Enum.GetValues(typeof(Tool)))
        {
            toolOptions[toolToggles[i++]] = (Tool)o;
        }
        
    }
    
    public void Update()
    {
        // First throws when a group has no active toggle, so each group must keep one selected.
        CameraClass cam = cameraOptions[cameraGroup.ActiveToggles().First()];
        CPUClass cpu = cpuOptions[cpuGroup.ActiveToggles().First()];
        Tool tool = toolOptions[toolGroup.ActiveToggles().First()];
        int capacity = Mathf.RoundToInt(capacitySlider.value);
        int fill = Mathf.RoundToInt(fillSlider.value);
        // Fill as a rounded percentage of capacity: 30 of 80 kJ shows 38%.
        int fillPercent = Mathf.RoundToInt(fill * 100f / capacity);
        capacityText.text = "Capacity: " + capacity + " kJ";
        fillText.text = "Fill: " + fill + " kJ  (" + fillPercent + "%)";
        // Capping the fill slider at capacity keeps fill from exceeding the battery size.
        fillSlider.maxValue = capacity;
        var cost = DroneController.GetCost(cam, cpu, tool, capacity, fill);
        createButtonText.text = "Create New Drone (" + cost + " kJ)";
    }

    public void Create()
    {
        CameraClass cam = cameraOptions[cameraGroup.ActiveToggles().First()];
        CPUClass cpu = cpuOptions[cpuGroup.ActiveToggles().First()];
        Tool tool = toolOptions[toolGroup.ActiveToggles().First()];
        int capacity = Mathf.RoundToInt(capacitySlider.value);
        int fill = Mathf.RoundToInt(fillSlider.value);
        string dcName;
        do
        {
            // Names are VAC plus two random capital letters and a number from 10 to 99, such as
            // VACQX42; the loop draws again until no registered drone has the same name.
            dcName = "VAC" +
                new string(Enumerable.Repeat(chars, 2)
                  .Select(s => s[Random.Range(0, s.Length)]).ToArray())
                  + Random.Range(10, 100);
        }
        while (Game.instance.drones.Any(d => d.name == dcName));
        var dc = DroneController.Create(Game.instance.dronePrefab, dcName, cam, cpu, tool, capacity, fill);
        Game.instance.RegisterDrone(dc);

        DroneController.active = dc;
    }
}
