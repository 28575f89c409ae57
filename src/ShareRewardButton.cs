using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Opens the share-reward flow through GameManager on click.
/// </summary>
public class ShareRewardButton : MonoBehaviour
{
	// Use this for initialization
	void Start()
	{
		GetComponent<Button>().onClick.AddListener(() =>
		{
			GameManager.instance.OpenShareReward();
		});
	}

	// Update is called once per frame
	void Update()
	{

	}
}
