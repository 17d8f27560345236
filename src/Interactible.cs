/*
 * An object a drone can act on. At start it registers itself in the current world's interactable
 * map at its rounded position, where Pickup looks for it.
 */
using UnityEngine;
public class Interactible : MonoBehaviour
{
    public bool pickupable;
    public int joules;
	// Use this for initialization
	public void Start ()
    {
        World.currentInstance.interactableMap[World.GetIndex(transform.position)] = this;
	}
}
