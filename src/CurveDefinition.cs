/*
 * Pairs a DOTween path with the eCurves value it is tagged with.
 */
using UnityEngine;
using DG.Tweening;

public class CurveDefinition : MonoBehaviour
{
    public DOTweenPath m_Path;
    public Curves.eCurves m_CurveType;
}
