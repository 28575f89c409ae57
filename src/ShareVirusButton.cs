using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Opens the share-virus flow through GameManager on click.
/// </summary>
public class ShareVirusButton : MonoBehaviour
{
	// Use this for initialization
	void Start()
	{
		GetComponent<Button>().onClick.AddListener(() =>
		{
			GameManager.instance.OpenShareVirus();
		});
	}

	// Update is called once per frame
	void Update()
	{

	}
}
