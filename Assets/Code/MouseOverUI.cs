using UnityEngine;
using UnityEngine.UI;

public class MouseOverUI : MonoBehaviour
{
    public static bool FLAG;

    public void MouseOver()
    {
        FLAG = true;
    }
    public void MouseOut()
    {
        FLAG = false;
    }
}
