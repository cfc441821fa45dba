using System;
using UnityEngine;

public class LevelButtonMessage : MonoBehaviour
{
    public Action OnLevelSingleClick;
    public Action OnLevelDoubleClick;

    // NGUI sends these messages to the button's object.
    private void OnClick()
    {
        if (OnLevelSingleClick != null) OnLevelSingleClick();
    }

    private void OnDoubleClick()
    {
        if (OnLevelDoubleClick != null) OnLevelDoubleClick();
    }
}
