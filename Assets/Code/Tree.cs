/*
 * When the owning AliveObject dies, spawns a trunk at the tree's position, starts its fall in the
 * last damage direction and destroys the tree.
 */
using UnityEngine;

public class Tree : MonoBehaviour
{
    [SerializeField]     private GameObject m_trunkPrefab;

    AliveObject m_aliveObject;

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
      var obj=  Instantiate(m_trunkPrefab, transform.position, Quaternion.identity).GetComponent< TreeTrunk>();
      obj.Init(m_aliveObject.lastDamageDir);
       Destroy(gameObject);
    }
}
