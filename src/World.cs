/*
 * Builds tile worlds from layout images and holds each world's grids of blocked cells and
 * interactible objects. Create takes a generation config, sizes the grids from the layout, and
 * places a tile and a decoration for each pixel. GetIndex maps positions to cells of the current
 * world. Setting currentWorldIndex makes Game hide the previous world and create or show the new
 * one.
 */
using UnityEngine;
using System.Linq;

[System.Serializable]
public class Tileset
{
    public GameObject[] tiles;
    public GameObject[] decoration;
    public GameObject[] background;
}



[System.Serializable]
public class WorldGenConfig
{
    public string name;
    public int tilesetIndex;
    public Texture2D layout;
    public bool hasSun;
}

public class World : MonoBehaviour
{
    [Header("Generation")]
    [System.NonSerialized]
    public WorldGenConfig configuration;
    static int _currentWorldIndex = -1;
    public static World currentInstance
    {
        get
        {
            return Game.instance.worlds[currentWorldIndex].world;
        }
    }
    public static int currentWorldIndex
    {
        get
        {
            return _currentWorldIndex;
        }
        set
        {
            var prev = _currentWorldIndex;
            _currentWorldIndex = value;
            // Game.OnWorldSelect hides the previous world and creates the new one if its slot is
            // empty.
            Game.instance.OnWorldSelect(prev, value);
        }
    }

    int width;
    int height;

    [Header("Debug")]
    public BlockMask[] blocked;
    public Interactible[] interactableMap;



    void Init()
    {
        // Both grids have one cell per layout pixel, in the row-major order GetIndex computes.
        width = configuration.layout.width;
        height = configuration.layout.height;
        blocked = new BlockMask[width * height];
        interactableMap = new Interactible[width * height];
    }

    public static World Create(int configIndex)
    {
        var config = Game.instance.configurations[configIndex];
        var wrldObj = new GameObject(config.name);
        var world = wrldObj.AddComponent<World>();
        world.configuration = config;
        world.Init();
        world.Gen();
        return world;
    }

    void Gen()
    {
        var pix = configuration.layout.GetPixels();
        var tileset = Game.instance.tilesets[configuration.tilesetIndex];
        // GetPixels lays pixels row by row from the bottom, so pixel i sits at x = i % width -
        // width/2 and z = i / width - height/2; with width 20, pixel 0 is at x = -10.
        for (int i = 0; i < pix.Length; i++)
        {
            //pick colors & gen
            int x = i % width - width / 2;
            int y = i / width - height / 2;
            var col = pix[i];
            // Red picks a tile in steps of 20, so red 0.5 gives 128 / 20 = 6; green picks the
            // decoration the same way, and an index past the array places nothing.
            int tile = Mathf.FloorToInt(col.r * 256) / 20;
            int deco = Mathf.FloorToInt(col.g * 256) / 20;
            // Blue sets the decoration's turn about y, so 0.25 gives 90 degrees.
            int rotation = Mathf.FloorToInt(col.b * 360);
            if (tile < tileset.tiles.Count())
            {
                var tilePrefab = tileset.tiles[tile];
                GameObject go = GameObject.Instantiate(tilePrefab, new Vector3(x, 0, y), Quaternion.identity);
                go.transform.SetParent(this.transform);
            }
            if (deco < tileset.decoration.Count())
            {
                var decorationPrefab = tileset.decoration[deco];
                var go = GameObject.Instantiate(decorationPrefab, new Vector3(x, 0, y), Quaternion.Euler(0, rotation, 0));
                go.transform.SetParent(this.transform);
            }
        }


        // Shows or hides every object tagged Sun according to this world's setting.
        foreach (var sun in GameObject.FindGameObjectsWithTag("Sun"))
        {
            sun.SetActive(configuration.hasSun);
        }


    }
    [System.Flags]
    public enum BlockMask
    {
        None = 0,
        Wall = 1,
        Hole = 2,
        /// <summary>
        /// Move tests against this combined mask, so either a wall or a hole blocks it.
        /// </summary>
        Impassable = Wall | Hole,
    }
    public static int GetIndex(Vector3 pos)
    {
        return GetIndex(Mathf.RoundToInt(pos.x), Mathf.RoundToInt(pos.z));
    }
    /// <summary>
    /// Inverse of Gen's placement, using the current world's size: with width 20 and height 10, (3,
    /// -2) gives (-2 + 5) * 20 + 3 + 10 = 73.
    /// </summary>
    public static int GetIndex(int x, int y)
    {
        // Reduced modulo 100 with the sign kept, so 103 becomes 3 while -2 stays -2.
        y %= 100;
        x %= 100;
        return (y + currentInstance.height / 2) * currentInstance.width + x + currentInstance.width / 2;

    }

    public static int GetWorldIndex(Vector3 pos)
    {
        return GetWorldIndex(Mathf.RoundToInt(pos.x), Mathf.RoundToInt(pos.z));
    }
    public static int GetWorldIndex(int x, int y)
    {

        // Integer division truncates toward zero, so any x from -99 to 99 gives world 0.
        return x / 100;
    }
}
