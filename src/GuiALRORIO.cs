using UnityEngine;

public class GuiALRORIO<T> : ALRORIOSingleton<T> where T : MonoBehaviour
{
    /// <summary>
    /// The panel of this screen, on the same object.
    /// </summary>
    public static UIPanel PT
    {
        get { return I.GetComponent<UIPanel>(); }
    }
}
