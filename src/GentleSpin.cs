/*
 * Turns the object about the vertical axis at speed degrees per second by adding to its y Euler
 * angle each frame.
 */
using UnityEngine;

public class GentleSpin : MonoBehaviour
{
    public float speed = 5;

    void Update()
    {
        var delta = speed * Time.deltaTime;
        Vector3 angles = transform.rotation.eulerAngles;
        angles.y += delta;
        transform.rotation = Quaternion.Euler(angles);
    }
}
