using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows leaderboards through GameManager on click.
/// </summary>
public class LeaderboardButton : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        GetComponent<Button>().onClick.AddListener(() =>
        {
            GameManager.ShowLeaderboards();
        });
    }

    // Update is called once per frame
    void Update()
    {

    }
}
