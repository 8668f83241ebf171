/*
 * World selection icon that eases each frame toward a target position and scale. SetIndex places
 * it diagonally by index, and Show and Hide set the target scale. StartDestroy sends it up while
 * it shrinks and destroys it once it is nearly gone. Selection swaps the renderer's shared
 * material.
 */
using UnityEngine;
using UnityEngine.UI;

public class WorldIconSphere : MonoBehaviour
{
    [SerializeField]     private Material m_defaultMaterial;
    [SerializeField]     private Material m_selectedMaterial;

    MeshRenderer m_meshRenderer;

    Vector3 m_targetPosition;
    public Vector3 m_targetScale;
    public bool m_inDestroy;

    int m_index;
    private void Update()
    {
        transform.localPosition = Vector3.Lerp(transform.localPosition, m_targetPosition, Time.deltaTime * 2);
        transform.localScale = Vector3.Lerp(transform.localScale, m_targetScale, Time.deltaTime * 4);

        // The scale snaps to zero below 0.001, because the lerp on its own only approaches zero.
        if (m_targetScale == Vector3.zero &&
            transform.localScale.x < 0.001f)
        {
            transform.localScale = Vector3.zero;
            if (m_inDestroy)
            {
                Destroy(gameObject);
            }
        }

        m_meshRenderer = GetComponent<MeshRenderer>();
    }
    public void SetIndex(int newIndex)
    {
        m_index = newIndex;
        // For example, index 2 targets the local position (-2, 0, 2).
        m_targetPosition = new Vector3(-newIndex, 0, newIndex);
    }

    public void Show()
    {
        m_targetScale = Vector3.one;
    }    
    
    public void Hide()
    {
        m_targetScale = Vector3.zero;
    }

    public void OnSelected()
    {
        m_meshRenderer.sharedMaterial = m_selectedMaterial;

    }    
    public void OnDeSelected()
    {
        m_meshRenderer.sharedMaterial = m_defaultMaterial;

    }

    public void StartDestroy()
    {
        m_inDestroy = true;
        m_targetPosition = transform.position+Vector3.up*5;
        Hide();

    }
}
