using UnityEngine;

/// <summary>
/// Trigger area that collects the enemy bullets (layer "EnemyBullet") inside it. The owner reads
/// m_Objects and empties it with ClearObjects; stay callbacks fill it again each physics step.
/// </summary>
public class EnemyBulletsDetector : Detector<EnemyBullet>
{
    protected override EnemyBullet Find(Collider2D other)
    {
        return other.gameObject.layer == LayerMask.NameToLayer("EnemyBullet") ? other.GetComponent<EnemyBullet>() : null;
    }
}
