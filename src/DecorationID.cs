/*
 * Tags a scene object with its decoration kind. Decorations destroys tagged objects not marked
 * m_Main once it has made their triggers.
 */
using UnityEngine;

public class DecorationID : MonoBehaviour
{
    public enum eDecorations
    {
        DEC_CAT        = 0,
        DEC_FENCE,
    };

    public eDecorations m_CurrentDecoration;
    public bool m_Main = false;
}
