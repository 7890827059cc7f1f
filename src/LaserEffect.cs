/*
 * Draws a laser beam with a two-point LineRenderer. Update keeps the start on this transform. Fire
 * sets the end point, resets width and tint, and starts FadeUpdate on a 0.05 s repeat, which fades
 * the beam and widens it on each tick.
 */
using UnityEngine;

public class LaserEffect : MonoBehaviour
{

    public LineRenderer m_Laser;

    private float m_StartLaserSize;
    public float m_LaserSize = 0.1f;
    public float m_EnlargeSpeed;
    public float m_FadeSpeed = 1;
    public Color m_MyColor;
    public float m_BeginTintAlpha = 0.5f;

    private float m_Time;

    private float m_Alpha;

    private Vector2 m_MainTextureScale = new Vector2();

    private Vector3 lasBegin;
    private Vector3 lasEnd;

    public bool normalizeUV = false;
    public float normalizeUvLength = 1f;
    public float maxRange = 300.0f;

    void Start()
    {
        // Keeps the inspector width so each Fire can restore it after FadeUpdate has widened the
        // beam.
        m_StartLaserSize = m_LaserSize;
    }

    public void SetEndPosition(Vector3 endPosition)
    {
        m_Laser.SetPosition(1, endPosition);
    }

    public void Fire(Vector3 endPoint)
    {
        // Cancels the fade of an earlier shot so repeats do not stack.
        CancelInvoke("FadeUpdate");

        m_LaserSize = m_StartLaserSize;
        m_Laser.SetWidth(m_LaserSize, m_LaserSize);
        m_Laser.GetComponent<Renderer>().material.SetColor("_TintColor", new Color(m_MyColor.r, m_MyColor.g, m_MyColor.b, 0));
        m_Time = 0;
        m_Laser.SetPosition(1, endPoint);
        lasBegin = this.transform.position;
        lasEnd = endPoint;
        if (normalizeUV)
        {
            float currentDistance = Vector3.Distance(lasBegin, lasEnd);
            // Tiles the texture along the beam: a 6-unit beam with normalizeUvLength 1 gets an x
            // scale of 6.
            m_MainTextureScale.x = currentDistance / normalizeUvLength;
            m_MainTextureScale.y = this.GetComponent<Renderer>().materials[0].mainTextureScale.y;
            this.GetComponent<Renderer>().materials[0].mainTextureScale = m_MainTextureScale;
        }
        // With no delay the first tick runs at once, so alpha starts at m_BeginTintAlpha minus one
        // step.
        InvokeRepeating("FadeUpdate", 0, 0.05f);


    }

    private void FadeUpdate()
    {
        // Runs every 0.05 s, so time advances by that interval.
        m_Time += 0.05f;
        // With the defaults 0.5 and 1, alpha is 0.45 after the first tick and reaches 0 after ten
        // ticks (0.5 s).
        m_Alpha = m_BeginTintAlpha - m_FadeSpeed * m_Time;
        // Width grows by m_EnlargeSpeed per second, in steps of 0.05 s.
        m_LaserSize = m_EnlargeSpeed * 0.05f + m_LaserSize;
        m_Laser.SetWidth(m_LaserSize, m_LaserSize);
        m_Laser.GetComponent<Renderer>().material.SetColor("_TintColor", new Color(m_MyColor.r, m_MyColor.g, m_MyColor.b, m_Alpha));
    }


    // Update is called once per frame
    void Update()
    {
        m_Laser.SetPosition(0, this.transform.position);
    }
}
