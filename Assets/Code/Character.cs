/*
 * Walks a character toward a target point at a fixed speed and destroys it when its AliveObject
 * dies. GoTo only stores the target, and Update moves it each frame. Attack deals this object's
 * DamageData damage to every other living object listed on a tile.
 */
using System.Collections.Generic;
using UnityEngine;

public class Character : MonoBehaviour
{
    [SerializeField]     private float m_speed = 4;
    [SerializeField]     private int m_meleeAttackRadius = 1;

    public int meleeAttackRadius { get { return m_meleeAttackRadius; } }

    AliveObject m_aliveObject;
    Vector3 m_target;
    bool m_walking;

    /// <summary>
    /// Needs an AliveObject on the same object; OnDisable removes the handler again.
    /// </summary>
    private void OnEnable()
    {
        m_aliveObject = GetComponent<AliveObject>();
        m_aliveObject.onDie += OnDie;
    }
    private void OnDisable()
    {
        m_aliveObject.onDie -= OnDie;
    }

    private void OnDie()
    {
        Destroy(gameObject);
    }

    public void GoTo(Vector3 position)
    {
        m_target = position;
        m_walking = true;
    }

    private void Update()
    {
        if (m_walking)
        {
            transform.position = Vector3.MoveTowards(transform.position, m_target, m_speed * Time.deltaTime);
            // MoveTowards lands exactly on the target, so the exact comparison ends the walk.
            m_walking = transform.position != m_target;
        }
    }

    public void Attack(MapTile tile)
    {
        Vector3 dir = tile.tileCenter - transform.position;
        // Iterates a copy, since damage handlers may change tile.objects while the loop runs.
        foreach (var obj in new List<ObjectTileRaycaster>(tile.objects))
        {
            AliveObject aliveObject = obj.GetComponent<AliveObject>();
            // Skips the attacker itself if it stands on the attacked tile.
            if (aliveObject && aliveObject != m_aliveObject)
            {
                aliveObject.TakeDamage(GetComponent<DamageData>().damage, dir);
            }
        }
    }
}
