/*
 * Displays a 0..1 value as either a horizontally scaled bar or a radial fill, with an optional
 * second change bar that animates the difference. On a drop the main bar jumps down at once and
 * Update shrinks the change bar toward it at a fixed speed. On a rise the change bar jumps up and
 * Update lets the main bar ease up to it. The first call, or an instant one, sets both bars
 * directly.
 */
using UnityEngine;
using UnityEngine.UI;

public class SimpleProgressBar : MonoBehaviour
{
    [SerializeField]    private SimpleProgressBarMode m_mode;

    [Space(20)]
    public RectTransform m_bar;
    public RectTransform m_barChange;
 
    public Image m_radialBar;
    public Image m_radialBarChange;

    public bool m_showAsPrc;

    /// <summary>
    /// A value of -1 marks that Set has not run yet, so the first value is applied without
    /// animation.
    /// </summary>
    private float m_oldPrc = -1;
    /// <summary>
    /// Holds the sign of the last change: negative shrinks the change bar in Update and positive
    /// grows the main bar. Zero occurs only before any animated change and makes Update do nothing.
    /// </summary>
    private float m_dir;
    private float m_speed = 0.5f;
    bool m_havebarChange;
    private void OnEnable()
    {
        m_havebarChange = (m_barChange != null) || (m_radialBarChange != null);
    }
    public void Set(float prc, bool instant = false)
    {
        // Input is clamped to 0..1, and NaN is treated as 0.
        if (prc < 0 || float.IsNaN(prc))
            prc = 0;

        if (prc > 1)
            prc = 1;

        if (m_oldPrc == -1 || instant==true)
        {
            SetBarVal(prc);
            if (m_havebarChange)
                SetBarChangeVal(prc);
        }
        else
        {
            m_dir = (prc - m_oldPrc);

            if (m_dir < 0)
            {
                SetBarVal(prc);
            }
            else
            {
                m_dir = 1;
                if (m_havebarChange)
                    SetBarChangeVal(prc);
                else
                    SetBarVal(prc);
            }
        }
        m_oldPrc = prc;
    }

    private void SetBarChangeVal(float val)
    {
        if (m_mode == SimpleProgressBarMode.WIDTH)
        {
            m_barChange.localScale = new Vector3(val, 1, 1);
        }
        else
        {
            m_radialBarChange.fillAmount = val;
        }
    }

    public float barChangeVal
    {
        get
        {
            if (m_mode == SimpleProgressBarMode.WIDTH)
            {
                return m_barChange.localScale.x;
            }
            else
            {
                return m_radialBarChange.fillAmount;
            }
        }
    }

    private void SetBarVal(float val)
    {
        if (m_mode == SimpleProgressBarMode.WIDTH)
        {
            m_bar.localScale = new Vector3(val, 1, 1);
        }
        else
        {
            m_radialBar.fillAmount = val;
        }
    }

    public float barVal
    {
        get
        {
            if (m_mode == SimpleProgressBarMode.WIDTH)
            {
                return m_bar.localScale.x;
            }
            else
            {
                return m_radialBar.fillAmount;
            }
        }
    }

    float add;
    public void Update()
    {
        if (m_dir == 0)
            return;

        if (!m_havebarChange)
            return;

        if (m_dir > 0)
        {
            // The main bar grows by the remaining gap times 4 times delta time, so it eases toward
            // the change bar. For example, a gap of 0.5 over 0.02 s adds 0.04.
            add =           (barChangeVal - barVal) * Time.deltaTime * 4;
            SetBarVal(barVal + add);
        }
        else
        {
            float dif = barVal - barChangeVal ;
            // The change bar shrinks by 0.5 per second and is clamped so it never passes the main
            // bar. For example, a gap of -0.3 over 0.02 s moves it by -0.01.
            add = -m_speed * Time.deltaTime;
            if (Mathf.Abs(add) > Mathf.Abs(dif))
                add = dif;
            SetBarChangeVal(barChangeVal + add);
        }

    }
}
