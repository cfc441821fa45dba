public class P_RateUsScreen : GuiALRORIO<P_RateUsScreen>
{
    // Below 1 until the player has rated the game.
    public int hasBeenRated;
}
