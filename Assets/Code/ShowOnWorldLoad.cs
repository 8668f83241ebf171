using UnityEngine;

public class ShowOnWorldLoad : MonoBehaviour
{
    private bool m_initialyHiden;

    /// <summary>
    /// Hides itself on the first enable only. Later activations, such as from World.Load, leave it
    /// visible.
    /// </summary>
    void OnEnable()
    {
        if (!m_initialyHiden)
        {
            m_initialyHiden = true; //bez tego wylaczanie obiektow nie dziala jako drzciecko obiektu wylaczonego, omijajac tym obiektow wylaczonych z poziomu edytora

            gameObject.SetActive(false);
        }
    }


}
