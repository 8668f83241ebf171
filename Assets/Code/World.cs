/*
 * Level root that stays mostly hidden until Load is called. On first enable it collects the
 * MapObject children of its objects group and hides them. The first Load then activates every
 * ShowOnWorldLoad object under that group, builds or finds the grid tiles, enables tile colliders
 * and highlights, starts grass spawning and shows the map objects. Later Load calls only
 * reactivate the world.
 */
using System.Collections.Generic;
using UnityEngine;

public class World : MonoBehaviour
{
    [SerializeField]     private PlayerSpawnPosition m_playerSpawnPosition;
    [SerializeField] private int m_level=1;
    public PlayerSpawnPosition playerSpawnPosition { get { return m_playerSpawnPosition; } }

    List<MapObject> m_mapObjects = new List<MapObject>();

    private Grid m_grid;
    private GrassSpawner m_grassSpawner;

    public bool loaded;

    private void OnEnable()
    {
        // Skipped once the world is loaded, so re-enabling it neither hides its objects again nor
        // adds duplicates to the list.
        if (loaded == false)
        {
            Transform objectGroup = transform.Find("objects");
            for (int i = 0; i < objectGroup.childCount; i++)
            {

                MapObject mapObject = objectGroup.GetChild(i).GetComponent<MapObject>();
                if (mapObject != null)
                {
                    m_mapObjects.Add(mapObject);
                }
            }

            ShowObjects(false);
            m_grid = GetComponentInChildren<Grid>();
            m_grassSpawner = GetComponentInChildren<GrassSpawner>();
        }
    }

    public void Load()
    {
        if (loaded)
        {
            gameObject.SetActive(true);
            return;
        }

        loaded = true;
        Transform objectGroup = transform.Find("objects");
        for (int i = 0; i < objectGroup.childCount; i++)
        {

            var objects = objectGroup.GetChild(i).GetComponentsInChildren<ShowOnWorldLoad>(true);
            foreach (var obj in objects)
            {
                obj.gameObject.SetActive(true);
            }
        }

        // Level 1 and above generate their tiles, while level 0 or below uses the tiles already
        // present in the scene.
        if (m_level > 0)
        {
            m_grid.CreateTiles();
        }
        else
        {
            m_grid.FindTiles();
        }
        var tiles = GetComponentsInChildren<MapTile>();
        foreach (var tile in tiles)
        {
            tile.EnableCollider(true);
            tile.UpdateHighlightHeight();
        }

        m_grassSpawner.enabled = true;

        ShowObjects(true);

    }

    private void OnDisable()
    {

    }


    public void ShowObjects(bool flag)
    {
        foreach (var obj in m_mapObjects)
        {
            obj.gameObject.SetActive(flag);
        }
    }

}
