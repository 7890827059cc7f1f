/*
 * Action spawns a new bomb at the spawn transform and marks it with the boss ID card as parent. It
 * throws the bomb with m_Force as an impulse and a random spin of -60 to 60 degrees per second. It
 * then jolts the machine part to local y 0.6 and back to 0, 0.1 s each way, and plays a sound.
 */
using UnityEngine;

public class BossBombMachine : MonoBehaviour
{
    public Transform m_BombSpawnPosition;
    public BossBomb m_BossBombPrefab;

    public GameObject m_MachinePart;

	public Vector2 m_Force;

    public ObjectIDCard m_BossIDCard;

    public void Action()
    {
		BossBomb bomb = Instantiate(m_BossBombPrefab);
        bomb.m_ParentIDCard = m_BossIDCard;
		bomb.transform.position = m_BombSpawnPosition.transform.position;
        bomb.transform.rotation = m_BombSpawnPosition.transform.rotation;
		bomb.GetComponent<Rigidbody2D>().AddForce(m_Force, ForceMode2D.Impulse);
		bomb.GetComponent<Rigidbody2D>().angularVelocity = Random.Range(-60f,60f);

        // Stopping earlier tweens keeps rapid Actions from stacking jolt moves on the part.
        iTween.Stop(m_MachinePart);
		iTween.MoveTo(m_MachinePart.gameObject, iTween.Hash("y", 0.6f, "time", 0.1f, "easetype", iTween.EaseType.easeInExpo, "islocal", true));
		iTween.MoveTo(m_MachinePart.gameObject, iTween.Hash("y", 0f, "time", 0.1f, "easetype", iTween.EaseType.easeInExpo, "islocal", true,"delay",0.1f));

		SoundManager.Instance.PlayClip(SoundManager.eSounds.LEVEL_WING_FLAP);
	}
}
