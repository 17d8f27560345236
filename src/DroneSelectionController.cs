/*
 * One row of the drone list. It shows a drone's name, the name of the world at its position and
 * its energy, greys out when the drone is empty, and makes that drone active when clicked.
 */
using UnityEngine;
using UnityEngine.UI;
public class DroneSelectionController : MonoBehaviour
{
    public DroneController dc;
    Text text;
    Button button;
    public void Start()
    {
        text = GetComponentInChildren<Text>();
        button = GetComponentInChildren<Button>();
    }
    public void OnClick()
    {
        if (dc == null) return;
        DroneController.active = dc;
    }
    public void Update()
    {
        if (dc == null) return;
        // The world comes from the drone's x position, and a world not yet created gives a blank
        // name.
        var world = Game.instance.worlds[World.GetWorldIndex(dc.transform.position)].world;
        string worldName;
        if (world == null)
        {
            worldName = " ";
        }
        else
        {
            worldName = world.name;
        }
        text.text = dc.name + "|" + worldName + "|" + dc.joules + "kJ";
        // A drone with no energy gets its button turned off, and back on once it has energy again.
        if (dc.joules <= 0)
        {
            button.enabled = false;
            text.color = Color.gray;
        }
        else
        {
            button.enabled = true;
            text.color = Color.white;
        }
    }
}
