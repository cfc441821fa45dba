/// <summary>
/// Adds no members of its own, only singleton lookup and panel access.
/// </summary>
public class P_YouLostScreen : GuiALRORIO<P_YouLostScreen>
{
}
