/*
 * Keeps one list row per drone registered with Game, and syncs only when the counts differ. It
 * first destroys rows whose drone is gone, then spawns a row from the prefab for each drone that
 * has none.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;

public class DroneSelectionListController : MonoBehaviour
{
    List<DroneSelectionController> entries;
    public GameObject prefab;
    public float lineHeight = 15;
    void Awake()
    {
        entries = new List<DroneSelectionController>();
    }
    void Update()
    {
        // Equal counts are taken to mean the list is current, so no per-drone check runs.
        if (entries.Count == Game.instance.drones.Count) return;
        if (entries.Count > Game.instance.drones.Count)
        {
            // Iterates over a copy, so entries can be removed inside the loop.
            foreach (var e in entries.ToList())
            {
                if (!Game.instance.drones.Contains(e.dc))
                {
                    Destroy(e.gameObject);
                    entries.Remove(e);
                }
            }
        }
        if (entries.Count < Game.instance.drones.Count)
        {
            foreach (var drone in Game.instance.drones)
            {
                if (!entries.Any(e=>e.dc == drone))
                {
                    var go = GameObject.Instantiate(prefab);
                    var entContr = go.GetComponent<DroneSelectionController>();
                    entContr.dc = drone;
                    entries.Add(entContr);
                    go.transform.SetParent(this.transform);
                    go.SetActive(true);
                    RectTransform rt = go.GetComponent<RectTransform>();
                    // If the new row's right offset lies left of its left offset, the two x values
                    // are swapped so the rect has a non-negative width.
                    if (rt.offsetMax.x < rt.offsetMin.x)
                    {
                        var tmp = rt.offsetMax.x;
                        rt.offsetMax = new Vector2(rt.offsetMin.x, rt.offsetMax.y);
                        rt.offsetMin = new Vector2(tmp, rt.offsetMin.y);

                    }

                }
            }
        }
    }
}
