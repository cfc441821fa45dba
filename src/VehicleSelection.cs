/*
 * The vehicle that ReferenceManager and P_VehicleSelection read, place and switch on.
 */
using UnityEngine;

public class VehicleSelection : ALRORIOSingleton<VehicleSelection>
{
    public GameObject SelectedVehicle;
}
