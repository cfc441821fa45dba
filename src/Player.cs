/*
 * Awake copies the vehicle's pose once; later moves leave startingPos and startingRot unchanged.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
    [TooltipAttribute("The pose the vehicle has when the scene starts, the vehicle selection puts it back there")]
    public Vector3 startingPos;
    public Quaternion startingRot;

    public bool inGame;

    private void Awake()
    {
        startingPos = transform.position;
        startingRot = transform.rotation;
    }
}
