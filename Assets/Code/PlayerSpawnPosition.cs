/*
 * Activates and plays the assigned particle effect when PlayFX is called.
 */
using UnityEngine;

public class PlayerSpawnPosition : MonoBehaviour
{
    [SerializeField]     private ParticleSystem m_particles;

    public void PlayFX()
    {
        m_particles.gameObject.SetActive(true);
        m_particles.Play();
    }

}
