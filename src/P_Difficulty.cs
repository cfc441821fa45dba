/// <summary>
/// Its Easy choice loads the level selected on P_Levels.
/// </summary>
public class P_Difficulty : GuiALRORIO<P_Difficulty>
{
    public void Easy()
    {
        ALRORIOSingleton<P_Levels>.I.LoadSelectedLevel();
    }
}
