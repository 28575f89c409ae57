using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shares the app through GameManager on click.
/// </summary>
public class ShareAppButton : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        GetComponent<Button>().onClick.AddListener(() =>
        {
            GameManager.instance.ShareApp();
        });
    }

    // Update is called once per frame
    void Update()
    {

    }
}
