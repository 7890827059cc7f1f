// Stand-in for the F3D lightning beam renderer (nothing is drawn): the beam length held as a value.
using UnityEngine;

public class F3DLightning : MonoBehaviour
{
    public float BeamLength { get; private set; }

    public void SetBeamLength(float length)
    {
        BeamLength = length;
    }
}
