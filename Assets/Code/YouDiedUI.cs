/*
 * Panel that appears by activating its own object; nothing here hides it.
 */
using UnityEngine;

public class YouDiedUI : MonoBehaviour
{
    public void Show()
    {
        gameObject.SetActive(true);
    }
}
