using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Opens achievements through GameManager on click.
/// </summary>
public class AchievementButton : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        GetComponent<Button>().onClick.AddListener(() =>
        {
            GameManager.ShowAchievements();
        });
    }

    // Update is called once per frame
    void Update()
    {

    }
}
