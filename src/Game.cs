/*
 * Central singleton holding the drones, the world slots and the current screen. Worlds are built
 * lazily: selecting a drone sets World.currentWorldIndex, whose setter calls OnWorldSelect. That
 * hides the old world and builds or shows the new one, before the camera is attached to it.
 */
using UnityEngine;
using System.Collections.Generic;

public class Game : MonoBehaviour
{
    public static Game instance;
    public Tileset[] tilesets;
    public WorldGenConfig[] configurations;
    public GameObject dronePrefab;
    public List<DroneController> drones;
    public WorldConfigPair[] worlds;
    public GameView currentView;
    public GameObject mainCamera;

    void Awake()
    {
        instance = this;
        drones = new List<DroneController>();
        // One slot per generation config, empty until that world is first selected.
        worlds = new WorldConfigPair[configurations.Length];
    }

    public void OnDroneSelect(DroneController prevDrone, DroneController currentDrone)
    {
        currentView = GameView.DroneControl;
        World.currentWorldIndex = World.GetWorldIndex(currentDrone.transform.position);
        mainCamera.SetActive(true);
        // World.currentInstance is read after the index is set above, so it is the drone's world,
        // already created.
        mainCamera.transform.SetParent(World.currentInstance.transform);
        mainCamera.transform.localPosition = new Vector3(-7f, 14f, -17f);
    }
    public void RegisterDrone(DroneController newDrone)
    {
        drones.Add(newDrone);
    }

    public void OnWorldSelect(int previous, int current)
    {
        if(previous >= 0 && worlds.Length > previous)
        {
            worlds[previous].world.gameObject.SetActive(false);
        }
        if(current >= 0 && worlds.Length > current)
        {
            if(worlds[current].world == null)
            {
                worlds[current].world = World.Create(current);
            }
            worlds[current].world.gameObject.SetActive(true);
        }
       
    }

    public void NewDroneMode()
    {
        currentView = GameView.DroneCreation;
    }
}
