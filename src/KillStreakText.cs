/*
 * Slides a TextMesh label in to a target x, then slides it out to the mirror of its starting x and
 * destroys it. StartMoving saves the duration and exit ease that MoveOut reuses.
 */
using UnityEngine;

public class KillStreakText : MonoBehaviour
{
    float m_StartX;

    TextMesh m_TextMesh;
    iTween.EaseType m_MoveOutEaseType;
    float m_Time;
    // Use this for initialization
    void Start()
    {
        m_TextMesh = GetComponent<TextMesh>();
    }


    public void SetText(string text)
    {
        // Fetched again here because SetText can be called right after Instantiate, before Start
        // has run.
        m_TextMesh = GetComponent<TextMesh>();
        m_TextMesh.text = text;
    }


    public void StartMoving(float targetX, float time, iTween.EaseType moveInEaseType, iTween.EaseType moveOutEaseType, float moveOutDelay)
    {
        m_StartX = transform.localPosition.x;
        m_MoveOutEaseType = moveOutEaseType;
        m_Time = time;
         iTween.MoveTo(gameObject, iTween.Hash(
            "x", targetX,
            "time", time,
            "easetype", moveInEaseType,
            "islocal", true));
    }

    public void MoveOut()
    {
        // Moves to the negated start x, and the "oncomplete" callback destroys the object.
        iTween.MoveTo(gameObject, iTween.Hash(
            "x", - m_StartX,
            "time", m_Time,
            "easetype", m_MoveOutEaseType,
            "islocal", true, 
            "oncomplete", "Destroy"));
    }

    void Destroy()
    {
        Destroy(gameObject);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
