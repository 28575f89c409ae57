/*
 * Button handler that reloads the current scene when reload is set, and otherwise loads
 * targetScene by name.
 */
using UnityEngine;
using UnityEngine.UI;

public class SceneButton : MonoBehaviour
{
	public bool reload = false;
    public string targetScene = "Game";

    // Use this for initialization
    void Start()
    {
        GetComponent<Button>().onClick.AddListener(() =>
        {
            // When reload is set, targetScene is ignored.
            if (reload)
            {
                GameManager.instance.ReloadScene();
            }
            else
            {
                GameManager.instance.LoadScene(targetScene);
            }
        });
    }

    // Update is called once per frame
    void Update()
    {

    }
}
