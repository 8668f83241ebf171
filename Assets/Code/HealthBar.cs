/*
 * Keeps the progress bar on this object in step with a linked AliveObject, setting it to the
 * health fraction whenever damage is reported. The damage amount itself is ignored.
 */
using UnityEngine;

public class HealthBar : MonoBehaviour
{
    [SerializeField]     private AliveObject m_aliveObject;
    SimpleProgressBar m_progressBar;

    private void OnEnable()
    {
        m_progressBar = GetComponent<SimpleProgressBar>();
        m_aliveObject.onTakeDamage += UpdateHealth;
    }

    private void OnDisable()
    {
        m_aliveObject.onTakeDamage -= UpdateHealth;
    }

    void UpdateHealth(int damage)
    {
        m_progressBar.Set(m_aliveObject.healthPrc);
    }

}
