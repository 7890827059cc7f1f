/*
 * Starting each time the object is enabled, checks every half second whether the particle system
 * has finished, then deactivates or destroys the object and stops checking.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(ParticleSystem))]
public class WFX_AutoDestructShuriken : MonoBehaviour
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
            // IsAlive(true) also counts child systems. With OnlyDeactivate set, the object is only
            // deactivated.
            if (!GetComponent<ParticleSystem>().IsAlive(true))
            {
                if (OnlyDeactivate) { this.gameObject.SetActive(false); }
                else { GameObject.Destroy(this.gameObject); }
                // Ends the coroutine; a deactivated object starts a new check through OnEnable
                // when it is enabled again.
                break;
            }
        }
    }
}
