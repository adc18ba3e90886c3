using UnityEngine;

public class Rules : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void onClose() {
        MonoSingleton<GameController>.Instance.closeCurrentScene();
    }

    #region Rules page
    public static void OpenWebRule(string ruleName, string subRuleName)
    {
		// The URL is built as root/page[/rule][/subrule]/index.html?suffix+lang. An empty rule or subrule
		// leaves out its segment; a null one is not equal to empty and is added as a bare slash.
		string url = PreferencesManager.rulesRootURL + "/"
                   + PreferencesManager.rulesPageName
                   + (ruleName != string.Empty ? "/" + ruleName : string.Empty)
		           + (subRuleName != string.Empty ? "/" + subRuleName : string.Empty)
		           + "/index.html?"	
		           + PreferencesManager.rulesLanguageSuffix
		           + systemLanguageToShortLanguageCode(MonoSingleton<GameController>.Instance.userProfile.language);
		           
        // All spaces are removed, so rule names with spaces are joined together, and backslashes
        // become URL slashes.
        url = url.Replace(" ", string.Empty);
        url = url.Replace("\\", "/");
        
				Debugger.Log ("OpenWebRule:url="+url);

        if (string.IsNullOrEmpty(url)) {
            return;
        }

        NetUtil.openURL(url);
    }
	
	/// <summary>
	/// Spanish maps to "sp". Any language not listed gives an empty code, so the URL ends right
	/// after the suffix.
	/// </summary>
	private static string systemLanguageToShortLanguageCode(SystemLanguage language)
	{
		switch (language)
		{
			case SystemLanguage.French:
				return "fr";
			case SystemLanguage.Russian:
				return "ru";
			case SystemLanguage.English:
				return "en";
			case SystemLanguage.German:
				return "de";
			case SystemLanguage.Italian:
				return "it";
			case SystemLanguage.Spanish:
				return "sp";
        }
		
		return string.Empty;
	}
	#endregion
}
