// Stand-in for the car physics package (outside code): the input flags the game sets and a stop
// that zeroes the car's velocity. Nothing drives the car here; the example moves it.
using UnityEngine;

public class CarControl : MonoBehaviour
{
    public bool readUserInput;
    public float brakeInput;
    public float handbrakeInput;

    public void DisableUserInput() { readUserInput = false; }

    public void StopCar() { GetComponent<Rigidbody>().velocity = Vector3.zero; }
}
