/*
 * Unity component holding a public frame-frequency setting, 200 by default; its per-frame Update
 * does nothing.
 */
using UnityEngine;

internal class GarbageCollectManager : MonoBehaviour
{
    //频率
    public int frameFreq = 200;
    
    private void Update()
    {
    }
}
