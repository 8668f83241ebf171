/*
 * Tints its image with overColor on pointer enter and with color on exit. It also sets the shared
 * flag that player clicks check.
 */
using UnityEngine;
using UnityEngine.UI;

public class SimpleButton : MonoBehaviour
{
    public Color color=Color.white;
    public Color overColor = Color.white;
    [SerializeField]     private Image m_image;
    public void MouseOver()
    {
        MouseOverUI.s_mouseOver = true;
        m_image.color = overColor;
    }    
    public void MouseOut()
    {
        MouseOverUI.s_mouseOver = false;
        m_image.color = color;
    }

}
