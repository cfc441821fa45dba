/// <summary>
/// Copies the starting-position transform's current pose onto the selected vehicle and can activate
/// it; a later move of the start leaves the vehicle where it is.
/// </summary>
public class P_VehicleSelection : GuiALRORIO<P_VehicleSelection>
{
    public void PlaceVehicleAtStartingPosition()
    {
        var vehicle = ALRORIOSingleton<VehicleSelection>.I.SelectedVehicle.transform;
        var start = ALRORIOSingleton<P_Levels>.I.startingPosition;
        vehicle.position = start.position;
        vehicle.rotation = start.rotation;
    }

    public void EnableSelectedVehicle()
    {
        ALRORIOSingleton<VehicleSelection>.I.SelectedVehicle.SetActive(true);
    }
}
