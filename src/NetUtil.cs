using UnityEngine;

/// <summary>
/// The web: pages open in the user's browser.
/// </summary>
public static class NetUtil
{
	public static void openURL(string url)
	{
		Application.OpenURL(url);
	}
}
