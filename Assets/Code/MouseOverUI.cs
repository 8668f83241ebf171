/*
 * Sets a shared static flag on pointer enter and exit, which the player controller reads to ignore
 * clicks over UI.
 */
using UnityEngine;
using UnityEngine.UI;

public class MouseOverUI : MonoBehaviour
{
    public static bool s_mouseOver;

    public void MouseOver()
    {
        s_mouseOver = true;
    }
    public void MouseOut()
    {
        s_mouseOver = false;
    }
}
