/*
 * Holds the vehicle's health; ResetHealth restores the full 100.
 */
using UnityEngine;

public class PlayerHealth : MonoBehaviour
{
    [TooltipAttribute("From 0 to 100")]
    public float MPlayerHealth = 100f;

    public void ResetHealth()
    {
        MPlayerHealth = 100f;
    }
}
