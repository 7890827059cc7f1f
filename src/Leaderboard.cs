using UnityEngine;

public class Leaderboard : MonoBehaviour
{
    public LeaderboardPanel[] m_LeaderboardPanels;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Down()
    {
    }


    public void Up()
    {
    }

}
