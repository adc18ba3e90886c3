/*
 * Holds the scene-name stack used by SceneLoaderController and the loading-screen tips for the
 * current locale. The names live in an array that each push or pop rebuilds through a List copy.
 * Tips are read from the localization data file at construction and again whenever loadTipsData is
 * called.
 */
using System.Collections.Generic;
using UnityEngine;

public class SceneLoaderModel
{
	protected string[] pTipsAndtricks = null;
	
	protected string pSceneToLoad = string.Empty;
	
	/// <summary>
	/// Scene names as a stack, last entry current. Null before the first push; empty after
	/// clearScenes.
	/// </summary>
	public string[] scenes = null;
	
	public SceneLoaderModel()
	{
		this.loadTipsData();
	}

    public string currentScene
	{
		get
		{
			// Gives an empty string when there is no scene; isGUI treats that as not GUI.
			return (this.scenes==null || this.scenes.Length==0) ? string.Empty : this.scenes[this.scenes.Length-1];
		}
	}

    public string getRandomLoadingTipText () 
	{
		if (pTipsAndtricks == null || pTipsAndtricks.Length == 0)
		{
			return string.Empty;
		}
		
		// Returns an empty string if no tips were loaded; otherwise it returns an entry picked by
		// SystemUtil.randomRange over 0 to Length-1.
		return (pTipsAndtricks[SystemUtil.randomRange(0, pTipsAndtricks.Length-1)]);
    }

    public bool isLoaded (string scene) 
	{
        if (scenes == null)
		{
            return false;
        }
		
        int i = 0;
        int l = scenes.Length;
		
        // The scan stops at the first equal name, and reaching i == l means none matched. For
        // example, with scenes [A, B], looking for B stops at i = 1, and 1 != 2 gives true.
        for (; i < l && scenes[i] != scene; i++) ;

        return (!(i == l));
    }

    public bool isGUI (string scene="") 
	{
        // An empty argument checks the top of the stack instead; all comparisons are exact and
        // case-sensitive.
        if (scene == string.Empty)
		{
			scene = this.currentScene;
		}
		
		return (
			scene == "S_GUI_BuildForces" ||
			scene == "S_GUI_CombatResult" ||
			scene == "S_GUI_EconomicHelp" ||
			scene == "S_GUI_Fortify" ||
			scene == "S_GUI_MoveForces" ||
			scene == "S_GUI_NationInfos" ||
			scene == "S_GUI_Spy" ||
			scene == "S_GUI_Subversion" ||
			scene == "S_GUI_MessageBox" ||
			scene == "S_GUI_RegionInfos" ||
			scene == "S_GUI_WarTable" ||
			scene == "S_GUI_WarReport" ||
			scene == "S_GUI_LanguageBox" ||
			scene == "S_GUI_CancelMoveForces"
		);
    }

    public void pushScene (string scene) 
	{
		List<string> newScenes;
		
		if(this.scenes == null)
		{
			newScenes = new List<string>();
		}
		else
		{
			newScenes = new List<string>(this.scenes);
		}
		
		newScenes.Add(scene);
		
		// There is no duplicate check here; the controller calls isLoaded first.
		this.scenes = newScenes.ToArray();
    }

    public void popScene ( string scene = "") 
	{
		if(this.scenes == null || this.scenes.Length==0)
		{
			return;
		}		
		
        List<string> newScenes = new List<string>(this.scenes);
		
		if(scene == string.Empty)
		{
			newScenes.RemoveAt(newScenes.Count - 1);
		}
		else
		{
			// Removes only the first occurrence; an absent name leaves the stack unchanged.
			newScenes.Remove(scene);
		}
		
		this.scenes = newScenes.ToArray();
    }

    public void clearScenes () 
	{
		List<string> newScenes = new List<string>();

		// The array is left empty rather than null, which currentScene and isLoaded both handle.
		this.scenes = newScenes.ToArray();
    }

    public bool loadTipsData()
	{
		string pathToLanguageDataFile = SystemUtil.combinePath(PreferencesManager.pathToGameDefaultConfigDir, PreferencesManager.localizationGameDataFileName, string.Empty, string.Empty);
		
		Dictionary<string, object> dico = ParserUtil.load(pathToLanguageDataFile);
		
		if(dico == null)
		{
			return (false);
		}
		
		// A missing file, locale key or tipsandtricks key returns false and leaves any previously
		// loaded tips in place.
		if(dico.ContainsKey(LocalizeManager.Instance.currentLocale.ToString()) == false)
		{
			return (false);
		}
		
		dico = dico[LocalizeManager.Instance.currentLocale.ToString()] as Dictionary<string, object>;
		
		if(dico.ContainsKey("tipsandtricks") == false)
		{
			return (false);
		}
		
		Dictionary<string, object> dicoTips = dico["tipsandtricks"] as Dictionary<string, object>;
		
		List<string> listTips = new List<string>();
		
		foreach(KeyValuePair<string, object> kvp in dicoTips)
		{
			// Only the values are kept, in the dictionary's enumeration order.
			listTips.Add(kvp.Value.ToString());
		}
		
		this.pTipsAndtricks = listTips.ToArray();
		
		dico = null;
		listTips = null;
		dicoTips = null;
		
		return (true);
	}
	
	public string log(string infos = "")
	{
		System.Text.StringBuilder buf = new System.Text.StringBuilder();
		
		// Needs scenes to be non-null; entries are appended with no separators between them.
		for (int i = 0, l = scenes.Length; i < l; i++)
		{
			buf.Append(infos + " [SceneLoaderModel] scenes " + scenes[i] + " - Current :" + this.currentScene);
		}

		return buf.ToString();
	}
}
