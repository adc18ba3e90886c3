/*
 * Holds the current language and a table from LocalizedStrCode to text, loaded from the game's
 * localization data file. On Awake, the OS language is applied when no locale has been set yet.
 * setLocale stores the language and reloads the table, and strFor reads from it, falling back to
 * the code's enum name. The remaining static helpers format numbers and currency with
 * invariant-culture grouping, and map season and land enums to localized text through strFor.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;

public class LocalizeManager : MonoSingleton<LocalizeManager>
{
	#region attributes
	/// <summary>
	/// Stays null until a load gets past the file, locale and "game" checks. A later load
	/// overwrites matching keys but never clears the table, so codes missing from the new language
	/// keep their earlier text.
	/// </summary>
	protected Dictionary<LocalizedStrCode,string> pLocalizedStrings;
	#endregion

	#region constructors
	public LocalizeManager()	
	{		
		
	}
	#endregion
	
	#region accessors
	/// <summary>
	/// SystemLanguage.Afrikaans is the enum's zero value, so it is what this property holds before
	/// any setLocale call; Awake relies on that.
	/// </summary>
	public SystemLanguage currentLocale
	{
        get; protected set;
	}
	#endregion
	
	#region unity delegates
	private void Awake ()
	{
		if(currentLocale==SystemLanguage.Afrikaans) {
			// Set it to the real OS locale
			setLocale(Application.systemLanguage);
		}
	}
	#endregion
	
	#region public functions
    /// <summary>
    /// For example, "_North_Sea_" becomes "North Sea", because the leading and trailing spaces left
    /// by the replacement are trimmed.
    /// </summary>
    public string underscoresToSpaces(string str)
    {
        return string.IsNullOrEmpty(str) ? string.Empty : str.Replace('_', ' ').Trim();
    }
	/// <summary>
	/// Falls back to the code's enum name when nothing is loaded or the key is absent, e.g.
	/// "GeneralStrings_Season_Spring".
	/// </summary>
	public string strFor(LocalizedStrCode strCode,string defaultStr=null) {
		if(pLocalizedStrings==null || !pLocalizedStrings.ContainsKey(strCode)) {
			return strCode.ToString();
		}									
		return pLocalizedStrings[strCode]; 
	}

    /// <summary>
    /// "N0" with InvariantCulture gives comma grouping and no decimals, so 1234567 becomes the
    /// currency prefix followed by " 1,234,567".
    /// </summary>
    public static string formatLocalDevise(int value)
    {
        return PreferencesManager.defaultDevise + " " + value.ToString("N0", System.Globalization.CultureInfo.InvariantCulture);
    }
    public static string formatLocalDevise(uint value)
    {
        return PreferencesManager.defaultDevise + " " + value.ToString("N0", System.Globalization.CultureInfo.InvariantCulture);
    }

    public static string formatLocalDevise(uint? value)
    {
        // A null amount is shown as 0 rather than as an empty string.
        return PreferencesManager.defaultDevise + " " + (value ?? 0).ToString("N0", System.Globalization.CultureInfo.InvariantCulture);
    }

    public static string formatLocalDevise(long value)
    {
        return PreferencesManager.defaultDevise + " " + value.ToString("N0", System.Globalization.CultureInfo.InvariantCulture);
    }
    public static string formatLocalDevise(ulong value)
    {
        return PreferencesManager.defaultDevise + " " + value.ToString("N0", System.Globalization.CultureInfo.InvariantCulture);
    }


    /// <summary>
    /// Integer division truncates, so 1999 gives "1K" and 1500000 gives "1,500K". Values below
    /// 1000, including all negative values, are printed in full, e.g. -5000 gives "-5,000".
    /// </summary>
    public static string formatLocalNumberThousand2K(int value)
    {
        if (value >= 1000)
        {
            value = value / 1000;
            return string.Format("{0}K", value.ToString("N0", System.Globalization.CultureInfo.InvariantCulture)); 
        }
        else
        {
            return value.ToString("N0", System.Globalization.CultureInfo.InvariantCulture);
        }
    }
    public static string formatLocalNumberThousand2K(uint value)
    {
        if (value >= 1000)
        {
            value = value / 1000;
            return string.Format("{0}K", value.ToString("N0", System.Globalization.CultureInfo.InvariantCulture));
        }
        else
        {
            return value.ToString("N0", System.Globalization.CultureInfo.InvariantCulture);
        }
    }
    public static string formatLocalNumber(int value)
    {
        return value.ToString("N0", System.Globalization.CultureInfo.InvariantCulture);
    }
    public static string formatLocalNumber(uint value)
    {
        return value.ToString("N0", System.Globalization.CultureInfo.InvariantCulture);
    }

    public static string formatLocalNumber(double value)
    {
        // Two fixed decimals with invariant grouping, e.g. 1234.5 gives "1,234.50".
        return value.ToString("N2", System.Globalization.CultureInfo.InvariantCulture);
    }

    public string seasonType2LocalizedStr(SeasonType type)
    {
        if (type == SeasonType.Spring)
        {
            return strFor(LocalizedStrCode.GeneralStrings_Season_Spring);
        }
        else if (type == SeasonType.Autumn)
        {
            return strFor(LocalizedStrCode.GeneralStrings_Season_Autumn);
        }
        else if (type == SeasonType.Winter)
        {
            return strFor(LocalizedStrCode.GeneralStrings_Season_Winter);
        }
        else if (type == SeasonType.Summer)
        {
            return strFor(LocalizedStrCode.GeneralStrings_Season_Summer);
        }

        // Any SeasonType other than the four matched above yields an empty string.
        return string.Empty;
    }

    /// <summary>
    /// Matching uses exact equality, so a combined flag value such as Forest|Plain matches no
    /// branch and returns an empty string.
    /// </summary>
    public string regionLandType2LocalizedStr(RegionLandType regionLandType)
    {
        if (regionLandType == RegionLandType.Desert)
        {
            return strFor(LocalizedStrCode.GeneralStrings_LandType_Desert);
        }
        else if (regionLandType == RegionLandType.Forest)
        {
            return strFor(LocalizedStrCode.GeneralStrings_LandType_Forest);
        }
        else if (regionLandType == RegionLandType.Jungle)
        {
            return strFor(LocalizedStrCode.GeneralStrings_LandType_Jungle);
        }
        else if (regionLandType == RegionLandType.Mountain)
        {
            return strFor(LocalizedStrCode.GeneralStrings_LandType_Mountain);
        }
        else if (regionLandType == RegionLandType.Plain)
        {
            return strFor(LocalizedStrCode.GeneralStrings_LandType_Plain);
        }
        else if (regionLandType == RegionLandType.Impassable)
        {
            return strFor(LocalizedStrCode.GeneralStrings_LandType_Impassable);
        }
        else if (regionLandType == RegionLandType.Water)
        {
            return strFor(LocalizedStrCode.GeneralStrings_LandType_Water);
        }

        return string.Empty;
    }

    /// <summary>
    /// Trims the string, then uppercases its first character and lowercases the rest, e.g. "  hELLO
    /// World " gives "Hello world". ToUpper and ToLower use the current culture.
    /// </summary>
    public static string firstCharToUpper(string str)
    {
        if (string.IsNullOrEmpty(str))
        {
            return string.Empty;
        }

        str = str.Trim();
        if (str.Length == 0)
        {
            return string.Empty;
        }
        str = string.Format("{0}{1}", str.Substring(0, 1).ToUpper(), str.Substring(1).ToLower());
        return str;

    }

	public void setLocale(SystemLanguage newLocale)
	{					
		// The locale is stored before loading, so it stays changed even if the load fails and the
		// table keeps its previous entries.
		currentLocale = newLocale;			
		loadLocalizedStrings();		
	}
	#endregion
	
	#region protected functions
	protected static int localizedStrCode2Int(LocalizedStrCode l) {
		return Convert.ToInt32(l);
	}
	protected static LocalizedStrCode int2LocalizedStrCode(int l) {
		return (LocalizedStrCode)Enum.ToObject(typeof(LocalizedStrCode), l);
	}
	protected static LocalizedStrCode str2LocalizedStrCode(string l) {
		try
		{
			return (LocalizedStrCode)Enum.Parse(typeof(LocalizedStrCode), l);
		}
		catch 
		{
			// Every unrecognised key maps to None, so several such keys in the file all overwrite
			// one None entry, and the last one read wins.
			return LocalizedStrCode.None;
		}
	}
	public static SystemLanguage strToSystemLanguage(string l) {
		// No fallback here: a name that is not a SystemLanguage member throws ArgumentException.
		return (SystemLanguage)Enum.Parse(typeof(SystemLanguage), l);
	}
	
	/// <summary>
	/// Expects the parsed file to nest as locale name, then "game", then code name mapped to text.
	/// The locale key is the enum name, e.g. "French". Returns false and logs an error if the file
	/// fails to parse or either key is missing.
	/// </summary>
	protected bool loadLocalizedStrings() {		
		
		string file = SystemUtil.combinePath(PreferencesManager.pathToGameDefaultConfigDir, PreferencesManager.localizationGameDataFileName);
		Dictionary<string,object> d = ParserUtil.load(file);
		if(d==null) {
			Debugger.LogError("LocalizeManager >> loadLocalizedStrings : error using 'ParserUtil.load' on file :"+file);		
			return false;
		}

        if (!d.ContainsKey(this.currentLocale.ToString()))
        {
            Debugger.LogError("LocalizeManager >> loadLocalizedStrings : can't find localString ('" + this.currentLocale.ToString() + "') on file :" + file);
            return false;
        }
		d = d[currentLocale.ToString()] as Dictionary<string,object>;

        if (!d.ContainsKey("game"))
        {
            Debugger.LogError("LocalizeManager >> loadLocalizedStrings : can't find 'game' Key on dictionnary on file :" + file);
            return false;
        }
		d = d["game"] as Dictionary<string,object>;
		
		if (pLocalizedStrings == null)
		{
			pLocalizedStrings = new Dictionary<LocalizedStrCode, string>();
		}


		foreach(KeyValuePair<string,object> kv in d) {						
			// Each value is stringified and passed through TextParserUtil.parse before storage,
			// and duplicate codes overwrite the earlier entry.
			pLocalizedStrings[str2LocalizedStrCode(kv.Key)]=TextParserUtil.parse(kv.Value.ToString());		   
		}
		
		return true;
				
	}
	#endregion
}
