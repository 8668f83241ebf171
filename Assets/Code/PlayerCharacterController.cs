/*
 * Drives the player from mouse input and tracks flasks and collected souls. Each frame it either
 * sends the character to the tile under the cursor, or, after ShowAttackRadius has switched to
 * melee mode, attacks a highlighted tile in range and then returns to move mode. Tile changes
 * reported by the object raycaster show or hide the world label and absorb any Souls objects on
 * the new tile. Flasks heal through AliveObject, and each refill costs 100 souls.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PlayerCharacterController : MonoBehaviour
{
    [SerializeField]     private YouDiedUI m_youDiedUI;
    [SerializeField]     private SimpleProgressBar m_flaskBar;

    private ActionType m_actionType;
    private Character m_character;
    private ObjectTileRaycaster m_objectTileRaycaster;
    /// <summary>
    /// UseFlask and RefillFlask keep this between 0 and m_maxFlask. The flask bar shows flasks
    /// divided by m_maxFlask.
    /// </summary>
    public float flasks = 5;
    private float m_maxFlask = 5;

    public int souls;

    AliveObject m_aliveObject;
    public MapTile currentTile { get { return m_objectTileRaycaster.currentTile; } }

    List<MapTile> m_selectedTiles = new List<MapTile>();

    private void OnEnable()
    {
        m_objectTileRaycaster = GetComponent<ObjectTileRaycaster>();
        m_character = GetComponent<Character>();
        m_aliveObject = GetComponent<AliveObject>();

        m_objectTileRaycaster.onTileChanged += OnTileChanged;
        m_aliveObject.onDie += OnPlayerDied;
    }
    private void OnDisable()
    {
        m_objectTileRaycaster.onTileChanged -= OnTileChanged;
        m_aliveObject.onDie -= OnPlayerDied;
    }

    private void OnPlayerDied()
    {
        m_youDiedUI.Show();
    }

    private void Update()
    {
        switch (m_actionType)
        {
            case ActionType.MOVE:
                // Clicks are ignored while the pointer is over UI or when no tile is under the
                // cursor.
                if (Input.GetMouseButtonDown(0) && m_character && ScreenTileRaycaster.instance.selectedTile && !MouseOverUI.s_mouseOver)
                {
                    m_character.GoTo(ScreenTileRaycaster.instance.selectedTile.tileCenter);
                }
                break;
            case ActionType.MELEE_ATTACK:
                if (Input.GetMouseButtonDown(0) && m_character && ScreenTileRaycaster.instance.selectedTile && !MouseOverUI.s_mouseOver)
                {
                    // A click outside the highlighted radius cancels the attack. In either case
                    // the mode returns to MOVE and the highlights are cleared.
                    if (m_selectedTiles.Contains(ScreenTileRaycaster.instance.selectedTile))
                    {
                        m_character.Attack(ScreenTileRaycaster.instance.selectedTile);
                        // Every character standing on the attacked tile is made to attack the
                        // player's tile in return.
                        foreach (var obj in ScreenTileRaycaster.instance.selectedTile.objects)
                        {
                            Character enemyCharacter = obj.GetComponent<Character>();
                            if (enemyCharacter)
                            {

                                enemyCharacter.Attack(m_objectTileRaycaster.currentTile);
                            }
                        }
                    }
                    m_actionType = ActionType.MOVE;
                    HideSelectedTiles();
                }
                break;
        }

        // Published every frame so BuildingsElementsHider can use the current player position.
        BuildingsElementsHider.s_playerPosition = transform.position;
    }

    public void OnTileChanged(MapTile newTile)
    {
        // Shows the name of the world holder on the tile the player now stands on, placed at that
        // tile's centre. Otherwise the label is hidden.
        if (m_objectTileRaycaster.currentTile.GetWorldHolder() && WorldUI.instance)
        {
            WorldUI.instance.Show(m_objectTileRaycaster.currentTile.tileCenter, m_objectTileRaycaster.currentTile.GetWorldHolder().name);
        }
        else
        {
            WorldUI.instance.Hide();
        }

        // Each Souls object on the new tile is added to the total and destroyed, so walking onto a
        // drop collects it.
        foreach (var obj in newTile.objects)
        {
            Souls soulsObject = obj.GetComponent<Souls>();
            if (soulsObject)
            {
                souls += soulsObject.ammount;
                Destroy(soulsObject.gameObject);
            }
        }
    }
    public void GoToOwnPosition()
    {
        m_character.GoTo(m_character.transform.position);
    }

    public void ShowAttackRadius()
    {
        m_actionType = ActionType.MELEE_ATTACK;

        if (m_objectTileRaycaster.currentTile)
        {
            // The tiles within the character's melee radius are stored so the next click can be
            // checked against them and they can be unhighlighted afterwards.
            m_selectedTiles = m_objectTileRaycaster.currentTile.grid.GetTilesInRadius(m_objectTileRaycaster.currentTile.gridPosition, m_character.meleeAttackRadius);
            foreach (var tile in m_selectedTiles)
            {
                tile.ShowSelection();
            }
        }
    }
    /// <summary>
    /// Unhighlights the stored tiles. The list is not cleared, so a later call goes over the same
    /// tiles again.
    /// </summary>
    public void HideSelectedTiles()
    {
        foreach (var tile in m_selectedTiles)
        {
            tile.HideSelection();
        }
    }

    public void UseFlask()
    {
        if (flasks > 0)
        {
            flasks--;
            // Healing is passed to TakeDamage as negative damage of 50. Starting from 5 flasks,
            // one use sets the bar to 4 / 5 = 0.8.
            m_aliveObject.TakeDamage(-50, Vector3.right);
            m_flaskBar.Set(flasks / m_maxFlask);
        }

    }
    public void RefillFlask()
    {
        // Example: with 250 souls and 3 flasks, one call leaves 150 souls and 4 flasks, and the
        // bar shows 0.8.
        if (souls >= 100 && flasks < m_maxFlask)
        {
            souls -= 100;
            flasks++;
            m_flaskBar.Set(flasks / m_maxFlask);
        }

    }

}
