public class GameManager : ALRORIOSingleton<GameManager>
{
    public void GetGameReady()
    {
        ALRORIOSingleton<MinuteCounter>.I.canCount = true;
    }

    public void EnablePlayer()
    {
        ALRORIOSingleton<ReferenceManager>.I.carControl.readUserInput = true;
    }

    // Input is taken away, the car stops and so does the clock.
    public void DisablePlayer()
    {
        var carControl = ALRORIOSingleton<ReferenceManager>.I.carControl;
        carControl.DisableUserInput();
        carControl.StopCar();
        ALRORIOSingleton<MinuteCounter>.I.canCount = false;
    }
}
