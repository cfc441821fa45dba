/*
 * Start calls CheckPlatform, which reads Application.platform and passes the whole objectsToToggle
 * array to one of two loops that set each entry's active state.
 */
using UnityEngine;

/// <summary>
/// Every object listed here is switched on on Start on Android and iPhone, and off elsewhere.
/// </summary>
public class PlatformDependantManager : MonoBehaviour {

    [Tooltip("This is for all the objects that are different from each platform so for example you will find something within P_HUD called GazPedal this is for mobile only so should be placed in here same with anything else that is mobile dependant, this will automaticaaly take care of all the tedious shit for you")]
    public GameObject[] objectsToToggle;

    public void Start () {
        CheckPlatform();
    }
    public void CheckPlatform () {

        // Only the Android and iPhone players take the enabling branch. The editor takes the
        // disabling branch even when the build target is mobile.
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            EnableObjects();
        else
            DisableObjects();
    }

    private void DisableObjects()
    {
         
        // Every entry must be assigned, since a null entry throws here and stops the loop.
        foreach ( GameObject go in objectsToToggle )
        {
            go.SetActive(false);
        }



    }

    private void EnableObjects() {

        
        foreach ( GameObject go in objectsToToggle )
        {
            go.SetActive(true);
        }

    }
}
