/*
 * Each frame casts the mouse ray twice. The first cast, against the trigger layer, shows all world
 * icons or hides the inactive ones. The second, against the sphere layer, keeps one icon selected.
 * A left click on the selected icon asks Game to load its world.
 */
using UnityEngine;

public class WorldsRaycaster : MonoBehaviour
{
    [SerializeField] private Camera m_cam;

    int m_triggerMask;
    int m_sphereMask;
    WorldIconSphere m_selectedSphere;

    private void Start()
    {
        m_triggerMask = LayerMask.GetMask(new string[] { "WorldSphereTrigger" });
        m_sphereMask = LayerMask.GetMask(new string[] { "WorldSphere" });

    }

    void Update()
    {

        RaycastHit hit;
        Ray ray = m_cam.ScreenPointToRay(Input.mousePosition);
        Physics.Raycast(ray, out hit, 50, m_triggerMask);


        if (hit.collider)
        {
            Game.instance.ShowAllWorldsIcons();
        }
        else
        {
            Game.instance.HideNotActiveWorldsIcons();
        }



        Physics.Raycast(ray, out hit, 50, m_sphereMask);
        if (hit.collider)
        {
            if (m_selectedSphere)
            {
                m_selectedSphere.OnDeSelected();
            }

            // The previous icon is deselected first, so at most one icon shows the selected
            // material.
            m_selectedSphere = hit.collider.GetComponent<WorldIconSphere>();
            m_selectedSphere.OnSelected();
        }
        else if (m_selectedSphere)
        {
            m_selectedSphere.OnDeSelected();
            m_selectedSphere = null;
        }

        if (Input.GetMouseButtonDown(0) &&
            m_selectedSphere)
        {
            Game.instance.LoadWorld(m_selectedSphere);
        }

    }
}
