using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A screen opened over the scene's Canvas from GameManager's prefab of its name. Open panels are
/// kept in order, so the back button closes the top one first.
/// </summary>
public class Panel : MonoBehaviour
{
	private static List<Panel> openPanels = new List<Panel>();

	public static Panel Open(string name, object arg)
	{
		var panel = Find(name);
		if (panel == null)
		{
			var panelObject = GameManager.instance.Instantiate(name);
			panelObject.name = name;
			panelObject.transform.SetParent(GameObject.Find("Canvas").transform, false);
			panel = panelObject.GetComponent<Panel>();
		}
		openPanels.Remove(panel);
		openPanels.Add(panel);
		panel.transform.SetAsLastSibling();
		panel.OnStart();
		return panel;
	}

	public static void Close(string name)
	{
		var panel = Find(name);
		if (panel != null)
		{
			panel.Close();
		}
	}

	/// <summary>
	/// The back button closes the top open panel; with none open it runs onBack.
	/// </summary>
	public static void CheckBackButton(Action onBack)
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			openPanels.RemoveAll(panel => panel == null);
			if (openPanels.Count > 0)
			{
				openPanels[openPanels.Count - 1].Close();
			}
			else
			{
				onBack();
			}
		}
	}

	private static Panel Find(string name)
	{
		openPanels.RemoveAll(panel => panel == null);
		return openPanels.Find(panel => panel.name == name);
	}

	protected virtual void OnStart()
	{
	}

	protected void OnClick(string button)
	{
		EzAnalytics.LogEvent("Panel", name, button);
	}

	public void Close()
	{
		openPanels.Remove(this);
		Destroy(gameObject);
	}
}
