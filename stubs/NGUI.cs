// Stand-in for NGUI, the menu toolkit: labels, sprites, panels, alpha tweens, grids and the localization
// that reads Localization.csv. It draws nothing; the start prints what a page shows.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public float alpha = 1;
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISprite : UIWidget
{
	public string spriteName = "";
}

public class UIPanel : MonoBehaviour
{
	public float alpha = 1;
}

/// <summary>Sets the alpha of its object's panel or widget to the end value at once, then tells its
/// listener that it finished.</summary>
public class TweenAlpha : MonoBehaviour
{
	public float from = 0;
	public float to = 1;
	public Action onFinished;

	public void Play(bool forward)
	{
		float value = forward ? to : from;
		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null)
			panel.alpha = value;
		else
			GetComponent<UIWidget>().alpha = value;
		if (onFinished != null)
			onFinished();
	}

	public void PlayForward() { Play(true); }
	public void PlayReverse() { Play(false); }
}

public class UIGrid : MonoBehaviour
{
	public float cellHeight = 40;

	/// <summary>Lays the children out in a column.</summary>
	public void Reposition()
	{
		int row = 0;
		foreach (Transform child in transform)
			child.localPosition = new Vector3(0, -cellHeight * row++, 0);
	}
}

public class UIScrollView : MonoBehaviour
{
	public void ResetPosition() { }
}

public static class NGUITools
{
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject child = (GameObject)UnityEngine.Object.Instantiate(prefab);
		child.transform.SetParent(parent.transform);
		child.transform.localPosition = Vector3.zero;
		return child;
	}
}

/// <summary>Shows the text of its key, in the current language, on its object's label.</summary>
public class UILocalize : MonoBehaviour
{
	public string key;

	public void OnLocalize()
	{
		GetComponent<UILabel>().text = Localization.Get(key);
	}
}

public static class Localization
{
	static string[] s_languages;
	static Dictionary<string, string[]> s_texts;
	static int s_column = 1;

	static void Load()
	{
		if (s_texts != null)
			return;
		string[] lines = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Localization.csv"));
		s_languages = lines[0].Split(',');
		s_texts = lines.Skip(1).Where(l => l.Length > 0).Select(l => l.Split(',')).ToDictionary(f => f[0]);
	}

	public static string language
	{
		get { Load(); return s_languages[s_column]; }
		set
		{
			Load();
			int column = Array.IndexOf(s_languages, value);
			if (column < 1)
				return;
			s_column = column;
			foreach (UILocalize l in UnityEngine.Object.FindObjectsOfType<UILocalize>().Where(l => l.enabled))
				l.OnLocalize();
		}
	}

	public static string Get(string key)
	{
		Load();
		string[] row;
		return key != null && s_texts.TryGetValue(key, out row) ? row[s_column] : key;
	}
}
