/*
 * Shows the UI objects that belong to the current GameView, and hides those of the previous view
 * whenever Game.currentView changes.
 */
using UnityEngine;
using System.Collections.Generic;

public class ToggleUI : MonoBehaviour
{
    public GameObject[] toDisplayOnCreation;
    public GameObject[] toDisplayOnWarp;
    public GameObject[] toDisplayOnControl;

    public Dictionary<GameView, GameObject[]> displayed;
    /// <summary>
    /// Starts at the enum default, DroneCreation, so if the game starts in another view, the first
    /// Update hides the creation objects and shows the current ones again.
    /// </summary>
    GameView _prevFrameView;

	// Use this for initialization
	void Start () {
        displayed = new Dictionary<GameView, GameObject[]>();
        displayed[GameView.DroneCreation] = toDisplayOnCreation;
        displayed[GameView.WarpSelection] = toDisplayOnWarp;
        displayed[GameView.DroneControl] = toDisplayOnControl;
        foreach(var go in displayed[Game.instance.currentView])
        {
            go.SetActive(true);
        }
	}
	
	// Update is called once per frame
	void Update () {
        if(_prevFrameView != Game.instance.currentView)
        {
            foreach(var go in displayed[_prevFrameView])
            {
                go.SetActive(false);
            }
            foreach(var go in displayed[Game.instance.currentView])
            {
                go.SetActive(true);
            }
            _prevFrameView = Game.instance.currentView;
        }
	}
}
