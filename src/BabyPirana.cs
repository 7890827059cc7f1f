using UnityEngine;

/// <summary>
/// Baby piranha hatched by PiranaEgg. It swims straight along -right at m_BulletSpeed like a
/// PlantBullet; the egg turns each baby a different way.
/// </summary>
public class BabyPirana : PlantBullet
{
}
