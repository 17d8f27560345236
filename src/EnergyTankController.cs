/*
 * Scales the drone's tank model along z with its fill, so 50 of 100 kJ at the default maximum
 * gives 0.86.
 */
using UnityEngine;

public class EnergyTankController : MonoBehaviour
{
    public DroneController droneController;
    public float maxScale = 1.72f;

    void Start()
    {
        droneController = GetComponentInParent<DroneController>();
    }

	// Update is called once per frame
	void Update ()
    {
        Vector3 localScale = transform.localScale;
        localScale.z = maxScale * droneController.joules / droneController.jouleCapacity;

        transform.localScale = localScale;
    }
}
