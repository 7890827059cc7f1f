/*
 * When StartCarroting runs with m_Duplicate set, waits 0.3 seconds and spawns three mini carrots
 * up to 0.6 units around this one with its rotation. It then destroys itself.
 */
using UnityEngine;
using System.Collections;

public class Carrot : MonoBehaviour
{
	public GameObject		m_MiniCarrotPrefab;
	public bool				m_Duplicate = true;
	
	private Vector3 		m_CarrotSpawnPosition = new Vector3();

	public void StartCarroting()
	{
		if (m_Duplicate)
		{
			StartCoroutine(SpawnChildren());
		}
	}
	
	IEnumerator SpawnChildren()
	{
		yield return new WaitForSeconds(0.3f);
		
        for(int i = 0; i < 3; i++)
        {
			GameObject carrot = Instantiate(m_MiniCarrotPrefab);
			m_CarrotSpawnPosition.x = Random.Range(-0.6f, 0.6f);
			m_CarrotSpawnPosition.y = Random.Range(-0.6f, 0.6f);
			
			carrot.transform.position = transform.position + m_CarrotSpawnPosition;
			carrot.transform.rotation = transform.rotation;
			
			// Copying linear and angular velocity makes the copies carry on this carrot's motion.
			// Both objects need a Rigidbody2D.
			carrot.GetComponent<Rigidbody2D>().velocity = GetComponent<Rigidbody2D>().velocity;
			carrot.GetComponent<Rigidbody2D>().angularVelocity = GetComponent<Rigidbody2D>().angularVelocity;
        }
        
        Destroy(this.gameObject);
	}
}
