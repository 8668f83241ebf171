/*
 * Owns one world instance, created lazily from a prefab at (4, 0, 4), and exposes its label.
 * CreateWorld must run, or a world must be assigned, before ShowWorld is called.
 */
using UnityEngine;

public class WorldHolder : MonoBehaviour
{
    [SerializeField]     private GameObject m_worldPrefab;

    [SerializeField]     private GameObject m_worldGO;
    [SerializeField]     private World m_world;
    [SerializeField]    private string m_name="";

    public GameObject worldGO { get { return m_worldGO; } }
    public World world { get { return m_world; } }
    public GameObject worldPrefab {  get { return m_worldPrefab; } }
    /// <summary>
    /// This hides the inherited name property, so it returns the configured label rather than the
    /// GameObject name.
    /// </summary>
    public string name { get { return m_name; } }

    public void CreateWorld()
    {
        if (m_worldGO == null)
        {
            m_worldGO = Instantiate(m_worldPrefab);
            m_worldGO.transform.position = new Vector3(4, 0, 4);
            m_world = m_worldGO.GetComponent<World>();
        }

    }
    public void ShowWorld(bool flag)
    {
        m_worldGO.SetActive(flag);
    }

}
