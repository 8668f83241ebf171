/*
 * Falling trunk spawned by a dying tree. Init turns it along the flattened damage direction and
 * marks the three tiles in a line in front of it. Update tips it over with a bounce easing and
 * damages every living object on those tiles once 40% of the fall time has passed. The trunk
 * destroys itself when its lifetime runs out.
 */
using System.Collections.Generic;
using UnityEngine;

public class TreeTrunk : MonoBehaviour
{
    [SerializeField] private float m_fallTime = 1.0f;
    [SerializeField] private float m_time = 3.0f;

    float m_currFallTime;
    bool m_fallen;
    DamageData m_damageData;
    List<MapTile> m_tilesToDamage = new List<MapTile>();
    Vector3 m_damageAim = Vector3.right;
    [SerializeField]     private ParticleSystem m_fx;

    ObjectTileRaycaster m_tileRaycaster;
    public void Init(Vector3 aim)
    {
        m_damageAim = aim;

        m_tileRaycaster = GetComponent<ObjectTileRaycaster>();
        m_tileRaycaster.FindTile();
        if (m_tileRaycaster.currentTile)
        {
            aim.y = 0;
            aim.Normalize();
            transform.forward = aim;
            m_fx.Play();
            // Grid x comes from world z and grid y from world x, and rounding turns the direction
            // into a single step. For example, aim (0.8, 0, 0.6) gives (1, 1).
            Vector2Int dir= new Vector2Int( Mathf.RoundToInt(aim.z), Mathf.RoundToInt (aim.x));

            m_tilesToDamage = m_tileRaycaster.currentTile.grid.GetTilesInLine(m_tileRaycaster.currentTile.gridPosition + dir, dir, 3);
            m_tilesToDamage.ForEach(x => x.ShowSelection());

            Destroy(m_tileRaycaster);
        }
    }

    private void Update()
    {
        m_currFallTime += Time.deltaTime;
        m_time -= Time.deltaTime;


        if (m_time < 0)
        {
            Destroy(gameObject);
            return;
        }

        if (m_currFallTime > m_fallTime * 0.4f && !m_fallen)
        {
            m_fallen = true;
            m_fx.Play();
            m_damageData = GetComponent<DamageData>();

            foreach (var tile in m_tilesToDamage)
            {
                tile.HideSelection();
                // Loops over a copy of the tile's object list, so objects removed while taking
                // damage do not break the loop.
                foreach (var obj in new  List<ObjectTileRaycaster>(tile.objects))
                {
                    AliveObject aliveObject = obj.GetComponent<AliveObject>();
                    if (aliveObject)
                    {
                        aliveObject.TakeDamage(m_damageData.damage, m_damageAim);
                    }
                }
            }
        }

        float tFall = Easings.Interpolate(m_currFallTime / m_fallTime, Easings.Functions.BounceEaseOut);

        // The rotation about x runs from 0 toward 90 degrees, and the trunk lies flat at the end
        // of the fall time.
        float xRot = Mathf.Lerp(0, 90, tFall);
        transform.localEulerAngles = new Vector3(xRot, transform.localEulerAngles.y, transform.localEulerAngles.z);

    }
}
