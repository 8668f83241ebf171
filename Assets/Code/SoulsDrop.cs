/*
 * When the owner dies, spawns and activates a souls prefab one unit above the owner, parented
 * under the parent of the current tile's grid. The owner therefore needs a current tile at the
 * time of death.
 */
using UnityEngine;

public class SoulsDrop : MonoBehaviour
{
    [SerializeField] private GameObject m_soulsPrefab;
    AliveObject m_aliveObject;
    ObjectTileRaycaster m_objectTileRaycaster;
    private void OnEnable()
    {
        m_aliveObject = GetComponent<AliveObject>();
        m_objectTileRaycaster = GetComponent<ObjectTileRaycaster>();
        m_aliveObject.onDie += DropSouls;
    }
    private void OnDisable()
    {
        m_aliveObject.onDie -= DropSouls;
    }
    private void DropSouls()
    {
        var obj = Instantiate(m_soulsPrefab, m_objectTileRaycaster.currentTile.grid.transform.parent);
        obj.transform.position = transform.position+Vector3.up;
        obj.SetActive(true);
    }

}
