/*
 * On start, places one grass instance under every MapTile of the enclosing World.
 */
using UnityEngine;

public class GrassSpawner : MonoBehaviour
{
    [SerializeField]     private GameObject m_grassPrefab;

    private void Start()
    {
        foreach (var tile in GetComponentInParent<World>().GetComponentsInChildren<MapTile>())
        {
            Instantiate(m_grassPrefab, tile.transform);
        }
    }
}
