/*
 * Singleton world-space label. Show puts the text one unit above a point and activates it; Hide
 * deactivates it.
 */
using TMPro;
using UnityEngine;

public class WorldUI : MonoBehaviour
{
    public static WorldUI instance;

    [SerializeField]     private TMP_Text m_text;

    private void OnEnable()
    {
        instance = this;
    }

    public void Show(Vector3 position, string name)
    {
        m_text.transform.position = position + Vector3.up;
        m_text.text = name;
        m_text.gameObject.SetActive(true);
    }
    public void Hide()
    {
        m_text.gameObject.SetActive(false);
    }
}
