/*
 * Floating damage label. Init places the label and fills in its text. Each frame it then rises two
 * units over 1.5 seconds while scaling in over half a second, and it destroys itself once that
 * time has passed.
 */
using TMPro;
using UnityEngine;

public class DamageNumber:MonoBehaviour
{
    [SerializeField]  private TMP_Text m_text;
    Vector3 m_finalPosition;
    Vector3 m_startPosition;
    [SerializeField]    private Easings.Functions m_easing = Easings.Functions.QuadraticEaseIn;
    [SerializeField]     private Easings.Functions m_scaleEasing = Easings.Functions.QuadraticEaseIn;
    float m_time;
    float m_scaleLerp;
    float m_maxTime = 1.5f;
    /// <summary>
    /// The x scale of -1 mirrors the label along x when it reaches full size.
    /// </summary>
    Vector3 m_finalScale = new Vector3(-1, 1, 1);
    public void Init(Vector3 position, int damage)
    {
        transform.position = position;
        m_text.text = Mathf.Abs(damage).ToString();

        // Negative damage means healing, so the text shows the absolute value in green.
        if (damage<0)
        {
            m_text.color = Color.green;
        }

        m_startPosition = position;
        m_finalPosition = position + Vector3.up * 2;
        transform.localScale = Vector3.zero;

    }

    public void Update()
    {
        m_time += Time.deltaTime;

        m_scaleLerp += Time.deltaTime*2;
        // Scale progress runs at twice real time and is clamped at 1, so the label is full size
        // after 0.5 seconds.
        m_scaleLerp = Mathf.Min(1, m_scaleLerp);

        float t = Easings.Interpolate(m_time / m_maxTime, m_easing);
        transform.position = Vector3.Lerp(m_startPosition, m_finalPosition, t);

        t = Easings.Interpolate(  m_scaleLerp, m_scaleEasing);
        t = Mathf.Max(0, t);
        transform.localScale = Vector3.Lerp(Vector3.zero, m_finalScale, t);
        if (m_time> m_maxTime)
        {
            Destroy(gameObject);
        }
    }

}
