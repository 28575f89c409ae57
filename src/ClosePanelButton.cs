using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Closes the named panel on click; a null or empty panelName makes the click do nothing.
/// </summary>
public class ClosePanelButton : MonoBehaviour
{
    public string panelName;

    // Use this for initialization
    void Start()
    {

        GetComponent<Button>().onClick.AddListener(() =>
        {
            if (!string.IsNullOrEmpty(panelName))
            {
                Panel.Close(panelName);	
            }
        });
    }

    // Update is called once per frame
    void Update()
    {

    }
}
