/// <summary>
/// Adds no members of its own, only singleton lookup and panel access.
/// </summary>
public class P_GameCompletedScreen : GuiALRORIO<P_GameCompletedScreen>
{
}
