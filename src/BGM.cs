/*
 * Keeps the music source alive across scene loads. ChangeBGM fades the volume to 0 over 0.5 s,
 * then picks a random clip, plays it and fades back up to 0.7.
 */
using DG.Tweening;
using UnityEngine;

public class BGM : MonoBehaviour
{
    public AudioClip[] m_BGMS;
    public AudioSource m_AudioSource;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    void ChangeTrack()
    {
        int track = Random.Range(0, m_BGMS.Length);

        m_AudioSource.clip = m_BGMS[track];

        m_AudioSource.DOKill();
        m_AudioSource.DOFade(0.7f, 0.5f);
        m_AudioSource.Play();
    }

    public void ChangeBGM()
	{
        m_AudioSource.DOKill();
        m_AudioSource.DOFade(0, 0.5f).OnComplete(ChangeTrack);     
    }
}
