/*
 * Shows the active drone's energy each frame as a kJ label and as a bar whose right anchor is the
 * fill fraction, so 30 of 120 kJ puts it at 0.25.
 */
using UnityEngine;
using UnityEngine.UI;

public class BatteryDisplayController : MonoBehaviour
{
    public RectTransform batteryBar;
    public Text text;

    void Update()
    { 
        int joules = DroneController.active.joules;
        text.text = joules + "kJ";
        
        batteryBar.anchorMax = new Vector2((float)joules / DroneController.active.jouleCapacity, batteryBar.anchorMax.y);
    }
}
