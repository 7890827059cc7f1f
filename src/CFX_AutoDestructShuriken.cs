using UnityEngine;
using System.Collections;

[RequireComponent(typeof(ParticleSystem))]
public class CFX_AutoDestructShuriken : MonoBehaviour
{
    public bool OnlyDeactivate;

    void OnEnable()
    {
        StartCoroutine("CheckIfAlive");
    }

    IEnumerator CheckIfAlive()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.5f);
            if (!GetComponent<ParticleSystem>().IsAlive(true))
            {
#if UNITY_3_5 || UNITY_4_0
			if(OnlyDeactivate) { this.gameObject.SetActiveRecursively(false); }
			else { GameObject.Destroy(this.gameObject); }
#else
                if (OnlyDeactivate) { this.gameObject.SetActive(false); }
                else { GameObject.Destroy(this.gameObject); }
#endif
                break;
            }
        }
    }
}
