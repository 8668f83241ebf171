/*
 * Shows the player's soul count, easing the displayed number toward the real one each frame and
 * snapping to it once the two are within one soul.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SoulsUI : MonoBehaviour
{
    [SerializeField] PlayerCharacterController m_playerCharacterController;
    [SerializeField] TMP_Text m_text;
    float m_currentVal = 0;
    void Update()
    {
        m_currentVal = Mathf.Lerp(m_currentVal, m_playerCharacterController.souls, Time.deltaTime);
        if (Mathf.Abs(m_currentVal - m_playerCharacterController.souls) < 1)
            m_currentVal = m_playerCharacterController.souls;
        m_text.text = ((int)m_currentVal).ToString();
    }
}
