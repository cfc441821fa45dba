using UnityEngine;

public class ALRORIOSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    /// <summary>
    /// The scene's instance of T. It is looked up on each call, so after a scene load it is the new
    /// scene's instance.
    /// </summary>
    public static T I
    {
        get { return FindObjectOfType<T>(); }
    }
}
