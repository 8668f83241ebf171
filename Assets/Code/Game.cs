/*
 * Singleton that pairs world icons with world holders by list index and loads the first world at
 * start. Each load hides the previous world, builds and loads the chosen one, and puts the player
 * on its spawn point.
 */
using System.Collections.Generic;
using UnityEngine;

public class Game : MonoBehaviour
{
    public static Game instance;

    [SerializeField]     private List<WorldHolder> m_worldHolders;
    [SerializeField]     private List<WorldIconSphere> m_worldIcons;
    [SerializeField]     private PlayerCharacterController m_player;

    WorldHolder m_activeWorld;

    private void OnEnable()
    {
        instance = this;
    }

    private void Start()
    {
        for (int i = 0; i < m_worldIcons.Count; i++)
        {
            m_worldIcons[i].SetIndex(i);
        }
        LoadWorld(m_worldIcons[0]);
    }

    public void LoadWorld(WorldIconSphere icon)
    {
        if (m_activeWorld)
            m_activeWorld.ShowWorld(false);

        // The icon's position in m_worldIcons picks the holder at the same index.
        m_activeWorld = m_worldHolders[m_worldIcons.IndexOf(icon)];
        // The world must be created before Load runs and before its spawn position is read.
        m_activeWorld.CreateWorld();
        m_activeWorld.world.Load();

        PlayerSpawnPosition spawn = m_activeWorld.world.playerSpawnPosition;
        m_player.transform.position = spawn.transform.position;
        m_player.GoToOwnPosition();
        spawn.PlayFX();
    }

    public void ShowAllWorldsIcons()
    {
        m_worldIcons.ForEach(x => x.Show());
    }

    public void HideNotActiveWorldsIcons()
    {
        // The loop runs over the icons, so m_worldHolders needs at least as many entries.
        for (int i = 0; i < m_worldIcons.Count; i++)
        {
            if (m_worldHolders[i] == m_activeWorld)
                m_worldIcons[i].Show();
            else
                m_worldIcons[i].Hide();
        }
    }
}
