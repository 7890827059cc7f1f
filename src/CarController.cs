/*
 * Exposes Run and Stop methods that, like Update, have empty bodies.
 */
using UnityEngine;

public class CarController : MonoBehaviour
{
	void Update()
	{
	}

	public void Run()
	{
	}
	
	public void Stop()
	{
	}
}
