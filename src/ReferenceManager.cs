/// <summary>
/// At Start, caches the Player, CarControl and PlayerHealth of the vehicle VehicleSelection holds.
/// After SelectedVehicle changes, RefreshRefrences must run again, or these fields keep the old
/// vehicle's components.
/// </summary>
public class ReferenceManager : ALRORIOSingleton<ReferenceManager>
{
    public Player player;
    public CarControl carControl;
    public PlayerHealth playerHealth;

    private void Start()
    {
        RefreshRefrences();
    }

    // Takes the references from the vehicle that is selected now.
    public void RefreshRefrences()
    {
        var vehicle = ALRORIOSingleton<VehicleSelection>.I.SelectedVehicle;
        player = vehicle.GetComponent<Player>();
        carControl = vehicle.GetComponent<CarControl>();
        playerHealth = vehicle.GetComponent<PlayerHealth>();
    }
}
