/*
 * Fills one leaderboard row with rank, crown sprite, name and score.
 */
using UnityEngine;

public class LeaderboardPanel : MonoBehaviour
{

    public TextMesh m_Position;
    public SpriteRenderer m_Crown;
    public SpriteRenderer m_ProfilePic;
    public TextMesh m_PlayerName;
    public TextMesh m_PlayerScore;
    public Sprite[] m_Crowns;



    // Use this for initialization
    void Start()
    {

    }

    public void SetPanel(int position, string name, int score)
    {
        m_Position.text = position.ToString();
        // Ranks 1 to 3 map to crowns 0 to 2, and any rank above 3 uses crown 3: rank 7 gives 3.
        // m_Crowns needs four sprites, and ranks start at 1.
        int posid = (position > 3) ? 3 : position - 1;
        m_Crown.sprite = m_Crowns[posid];
        m_PlayerName.text = name;
        m_PlayerScore.text = score.ToString();
    }
}
