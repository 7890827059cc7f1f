/*
 * Records each path's local position in Awake and puts them all back on Reset, so paths moved
 * during play return to where they started.
 */
using UnityEngine;

public class Ground : MonoBehaviour
{
	public GameObject[] m_Paths;

	private Vector3[] m_StartPositions;

	private void Awake()
	{
		m_StartPositions = new Vector3[m_Paths.Length];
		for (int i = 0; i < m_StartPositions.Length; i++)
		{
			m_StartPositions[i] = m_Paths[i].transform.localPosition;
		}
	}

	public void Reset()
	{

		for (int i = 0; i < m_StartPositions.Length; i++)
		{
			m_Paths[i].transform.localPosition = m_StartPositions[i];
		}
	}
}
