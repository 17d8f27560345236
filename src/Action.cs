/*
 * Defines the commands a drone runs from its action queue. Each one reports an energy cost, which
 * DroneController deducts before starting Execute as a coroutine. Each coroutine ends by calling
 * FinishAction on success, or FailAction on failure, which refunds the cost. Move and Turn animate
 * the drone's transform a little each frame, while Pickup, Process and Inspect act at once on the
 * tile ahead or on the held object. They read world state through World.currentInstance, so they
 * act on whichever world is current.
 */
using UnityEngine;
using System.Collections;
public interface Action
{
    /// <summary>
    /// Energy in kJ that DroneController takes from the drone's joules before Execute starts; only
    /// FailAction gives it back.
    /// </summary>
    int cost { get; }
    /// <summary>
    /// Runs as a coroutine and must end by calling FinishAction or FailAction, since the drone
    /// accepts no new action until one of them clears isDoing.
    /// </summary>
    IEnumerator Execute(DroneController dc);
}

public class Move : Action
{
    public float distance;
    public Move(float distance)
    {
        this.distance = distance;
    }
    /// <summary>
    /// Rounded to the nearest whole kJ, so a 3.4 m move costs 3 and a 0.4 m move costs nothing.
    /// </summary>
    public int cost { get { return Mathf.RoundToInt(distance); } }
    public IEnumerator Execute(DroneController dc)
    {
        OutputController.instance.Log("advancing " + distance + " meters", OutputController.MessageType.Output);
        float totalDistanceMoved = 0;
        // Each frame advances speed times frame time, and the last step is clipped so the total
        // lands exactly on distance; at speed 0.2, a 1 m move takes about five seconds.
        while (totalDistanceMoved < distance)
        {
            float delta = dc.speed * Time.deltaTime;
            if (totalDistanceMoved + delta > distance)
            {
                delta = distance - totalDistanceMoved;
            }
            totalDistanceMoved += delta;
            
            Vector3 offset =  dc.transform.rotation*new Vector3(0,0,delta);
            // Probes half a metre ahead of the current position, which rounds into the next tile
            // once the drone is past the middle of its own.
            Vector3 target = dc.transform.position+dc.transform.rotation*Vector3.forward*.5f;

            if ((World.currentInstance.blocked[World.GetIndex(target)] & World.BlockMask.Impassable) != 0)
            {

                OutputController.instance.Log("Path blocked. Halting.", OutputController.MessageType.Error);
                // Zeroing distance ends the loop after this frame; this frame's offset is still
                // applied below.
                distance = 0;
            }

            dc.transform.position += offset;

            yield return new WaitForEndOfFrame();
        }
        // Snaps x and z to whole metres, so later tile lookups round to the intended cell.
        dc.transform.position = new Vector3(Mathf.Round(dc.transform.position.x), dc.transform.position.y, Mathf.Round(dc.transform.position.z));
        dc.FinishAction();
    }
}

public class Turn : Action
{
    public float degrees;
    public bool clockwise;
    public Turn(float degrees, bool clockwise)
    {
        this.degrees = degrees;
        this.clockwise = clockwise;
    }
    public int cost { get { return 1; } }
    public IEnumerator Execute(DroneController dc)
    {
        OutputController.instance.Log("turning " + degrees + " degrees " + (clockwise?"right":"left"), OutputController.MessageType.Output);
        float totalDegreesTurned = 0;
        while(totalDegreesTurned < degrees)
        {
            // Uses the same clipping as Move: a 90 degree turn at 20 degrees per second ends at
            // exactly 90 after about 4.5 seconds.
            float delta = dc.turnSpeed*Time.deltaTime;
            if(totalDegreesTurned+delta > degrees)
            {
                delta = degrees-totalDegreesTurned;
            }
            totalDegreesTurned += delta;
            // The amount turned is tracked as a positive number, and only the applied delta is
            // negated for a left turn.
            if (!clockwise) delta *= -1;
            dc.transform.Rotate(Vector3.up, delta);
            yield return new WaitForEndOfFrame();
        }
        dc.FinishAction();
    }
}

public class Pickup : Action
{
    public int cost { get { return 5; } }
    public IEnumerator Execute(DroneController dc)
    {
        // The tile one metre straight ahead of the drone.
        Vector3 pos = dc.transform.position+dc.transform.rotation*Vector3.forward;
        Interactible inter = World.currentInstance.interactableMap[World.GetIndex(pos)];
        Debug.Log("pos " + pos + " i " + World.GetIndex(pos));
        // Each failure path refunds the cost through FailAction and leaves the map unchanged.
        if(inter == null)
        {
            dc.FailAction(this, "Nothing to pickup.");
            yield break;
        }
        else if(!dc.canPickup)
        {
            dc.FailAction(this, "Unable to pickup any baryons.");
            yield break;
        }
        else if(!inter.pickupable)
        {
            dc.FailAction(this, "Cannot detach these baryons from current bonds.");
            yield break;
        }
        OutputController.instance.Log("now holding " + inter.name, OutputController.MessageType.Output);
        // Setting holding reparents the object under the drone, and clearing the map cell keeps it
        // from being picked up again from that tile.
        dc.holding = inter;
        World.currentInstance.interactableMap[World.GetIndex(pos)] = null;
        dc.FinishAction();
    }
}


public class Process : Action
{
    public int cost { get { return 20; } }
    public IEnumerator Execute(DroneController dc)
    {
        if (dc.holding == null)
        {
            dc.FailAction(this, "No baryons held.");
            yield break;
        }
        Interactible held = dc.holding;
        // Fails only when the bank is already full and the object would add energy; an object with
        // zero joules is still consumed.
        if(dc.joules >= dc.jouleCapacity && held.joules > 0)
        {
            dc.FailAction(this, "Battery bank cannot hold more energy.");
            yield break;
        }
        // Clearing holding first moves the object back under the world, before it is destroyed.
        dc.holding = null;
        dc.joules += held.joules;
        // With capacity 100, joules 90 and an object of 30, the bank ends at 100 and the excess is
        // lost.
        if(dc.joules > dc.jouleCapacity)
        {
            dc.joules = dc.jouleCapacity;
        }
        GameObject.Destroy(held.gameObject);
        dc.FinishAction();
    }
}

public class Inspect : Action
{
    public int cost { get { return 10; } }
    public IEnumerator Execute(DroneController dc)
    {
        if (dc.holding == null)
        {
            dc.FailAction(this, "No baryons held.");
            yield break;
        }
        // Only logs the held object's name and changes nothing.
        OutputController.instance.Log(dc.holding.name, OutputController.MessageType.Output);
        dc.FinishAction();
    }
}
