/*
 * Makes a leaf drift by pushing its Rigidbody2D with a random force once a second.
 */
using UnityEngine;
using System.Collections;

public class Leaf : MonoBehaviour
{
    Vector2 m_Force = Vector2.zero;

    // Use this for initialization
    void Start()
    {
        StartCoroutine(LeafAnimation());
    }

    IEnumerator LeafAnimation()
    {
        while (true)
        {
            m_Force.x = Random.Range(-5.0f, 5.0f);
            // Vertical force is never negative, so the pushes only drift the leaf sideways and up.
            m_Force.y = Random.Range(0.0f, 5.0f);
            GetComponent<Rigidbody2D>().AddForce(m_Force);
            yield return new WaitForSeconds(1.0f);
        }
    }
}
