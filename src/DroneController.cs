/*
 * Holds one drone's build options, battery and held object, and runs its queued actions one at a
 * time. Update starts the next action only while isDoing is false, and deducts its cost first. The
 * action's coroutine later calls FinishAction or FailAction, which clears isDoing. The static
 * active drone is the one that typed commands and the battery display address, and assigning it
 * makes Game switch view and world.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DroneController : MonoBehaviour
{
    public float speed = 0.2f;
    public float turnSpeed = 20f;

    

    [Header("Creation")]
    public CPUClass cpu;
    public CameraClass camClass;
    public Tool tool;
    public int jouleCapacity;
    public int joules;
    
    

    /// <summary>
    /// Capabilities come from the build: only an Advanced CPU can interrupt actions, and only
    /// Grabbers can pick things up.
    /// </summary>
    public bool canStopActions { get { return cpu == CPUClass.Advanced; } }
    public bool canPickup { get { return tool == Tool.Grabbers; } }
    public bool canToggleLight { get { return cpu == CPUClass.Advanced; } }
    /// <summary>
    /// Shader settings for the camera effect, chosen by camera class; the stuttered render applies
    /// only to the Single camera.
    /// </summary>
    public float colorfulness
    {
        get
        {
            switch (camClass)
            {
                case CameraClass.Single:
                    return .25f;
                case CameraClass.BlackWhite:
                    return 0f;
                case CameraClass.Color:
                    return .4f;
                default:
                    return 0;
            }
        }
    }
    public float darkness
    {
        get
        {
            switch (camClass)
            {
                case CameraClass.Single:
                    return .3f;
                case CameraClass.BlackWhite:
                    return .7f;
                case CameraClass.Color:
                    return .5f;
                default:
                    return 0;
            }
        }
    }
    public bool stutteredRender { get { return camClass == CameraClass.Single; } }

    public bool isDoing { get; private set; }
    public Queue<Action> actionQueue;
    Interactible _holding;
    public Interactible holding
    {
        get
        {
            return _holding;
        }
        set
        {
            // The previous object goes back under the current world, so it stops following the
            // drone.
            if (_holding != null)
            {
                _holding.transform.SetParent(World.currentInstance.transform);
            }
            _holding = value;
            if(value != null)
            {
                value.transform.SetParent(this.transform);
            }
        }
    }

    static DroneController _active;
    public static DroneController active
    {
        get
        {
            return _active;
        }
        set
        {
            var prev = _active;
            _active = value;
            // Runs on every assignment, so selecting a drone also moves the view and the current
            // world to where that drone is.
            Game.instance.OnDroneSelect(prev, value);

        }
    }

    void Start()
    {
        isDoing = false;
        // Enqueue needs this queue, which exists only once Start has run.
        actionQueue = new Queue<Action>();
    }

    /// <summary>
    /// Instantiates the prefab and configures the DroneController found on it or its children; the
    /// caller still registers it with Game and can then make it active.
    /// </summary>
    public static DroneController Create(GameObject prefab, string name, CameraClass camClass, CPUClass cpu, Tool tool, int batteryCapacity, int batteryFill)
    {
        var droneObject = GameObject.Instantiate(prefab);
        droneObject.name = name;
        var dc = droneObject.GetComponentInChildren<DroneController>();
        dc.camClass = camClass;
        dc.cpu = cpu;
        dc.tool = tool;
        dc.jouleCapacity = batteryCapacity;
        dc.joules = batteryFill;
        return dc;
    }

    public static int GetCost(CameraClass camClass, CPUClass cpu, Tool tool, int batteryCapacity, int batteryFill)
    {
        // Only capacity and fill set the price, and capacity is halved with integer division:
        // capacity 75 and fill 50 cost 37 + 50 = 87 kJ.
        return batteryCapacity / 2 + batteryFill;
    }

    void Update()
    {
        if (!isDoing && actionQueue.Count > 0)
        {
            isDoing = true;
            var action = actionQueue.Dequeue();
            // An action the drone can't afford is dropped from the queue, not retried; the next
            // one is tried on the following frame.
            if (action.cost > joules)
            {
                OutputController.instance.Log("Local entropy too high to act. More joules required.", OutputController.MessageType.Error);
                isDoing = false;
                return;
            }
            // Cost is paid up front. FailAction refunds it, but a finished or stopped action keeps
            // it spent.
            joules -= action.cost;
            StartCoroutine(action.Execute(this));
        }
    }
    public void StopAction()
    {
        if(!canStopActions)
        {
            OutputController.instance.Log("This drone cannot interrupt its actions.", OutputController.MessageType.Error);
            return;
        }
        // Stopping ends the running coroutine without refunding its cost.
        FinishAction();
    }
    public void FinishAction()
    {
        // Ends the running action's coroutine, the only kind this component starts; when an action
        // calls this itself, its own coroutine ends here.
        StopAllCoroutines();
        isDoing = false;
    }
    
    public void FailAction(Action action, string error)
    {
        joules += action.cost;
        OutputController.instance.Log(error, OutputController.MessageType.Error);
        FinishAction();
    }

    public void Enqueue(Action action)
    {
        actionQueue.Enqueue(action);
    }
}
