/*
 * Holds hit points for an object. On each accepted hit it spawns a floating damage number and
 * raises onTakeDamage, then raises onDie when health reaches zero.
 */
using System;
using UnityEngine;

public class AliveObject : MonoBehaviour
{
    [SerializeField]     private int m_maxHealth = 100;
    [SerializeField]     private int m_health = 100;
    [SerializeField]     private GameObject m_damageNumberPrefab;

    public Vector3 lastDamageDir;
    public event Action<int> onTakeDamage;
    public event Action onDie;

    public int health { get { return m_health; } }
    public float healthPrc { get { return (float)m_health / m_maxHealth; } }

    public void TakeDamage(int damage, Vector3 dir)
    {
        // A dead object ignores further hits, so onDie is raised at most once.
        if (m_health <= 0)
            return;

        lastDamageDir = dir;
        // Negative damage heals but is capped, e.g. 100 - (-50) stays 100; overkill stops at 0.
        m_health = Mathf.Clamp(m_health - damage, 0, m_maxHealth);
        Instantiate(m_damageNumberPrefab).GetComponent<DamageNumber>().Init(transform.position + Vector3.up, damage);

        onTakeDamage?.Invoke(damage);
        if (m_health == 0)
            onDie?.Invoke();
    }
}
