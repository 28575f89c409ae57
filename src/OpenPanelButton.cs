using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Opens the named panel with no argument; a null or empty name is ignored.
/// </summary>
public class OpenPanelButton : MonoBehaviour
{
	public string panelName;

	// Use this for initialization
	void Start()
	{
		GetComponent<Button>().onClick.AddListener(() =>
		{
			if (!string.IsNullOrEmpty(panelName))
			{
				Panel.Open(panelName, null);	
			}
		});
	}

	// Update is called once per frame
	void Update()
	{

	}
}
