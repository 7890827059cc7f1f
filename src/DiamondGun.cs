using UnityEngine;

/// <summary>
/// Behaviour comes entirely from the Spells base and its prefab setup.
/// </summary>
public class DiamondGun : Spells
{
}
