/*
 * Keeps a list of typed modifiers, each marked as bonus or malus, and answers sums and filtered
 * views over it. BonusList creates its backing list on the first add, so a new instance has count
 * 0, and methods treat that empty state differently: filters and removeBonus return null, sums
 * return 0 and contains returns false. toDictionary writes one "bonusList" entry of per-bonus
 * maps, and fromDictionary reads that same shape back.
 */
using System;
using System.Collections.Generic;
using UnityEngine;



#region Bonus struct
/// <summary>
/// Plain value type; the indexer returns default(Bonus) for out-of-range reads, which has a zero
/// value, is not a malus and has a null name.
/// </summary>
public struct Bonus {
	public BonusType type;
	public double value;
	public bool isMalus;
	public string name;

	public Bonus (BonusType type, double value, bool isMalus, string name) {
		this.type = type;
		this.value = value;
		this.isMalus = isMalus;
		this.name = name;
	}
}
#endregion

#region BonusList class
public class BonusList {
	protected List <Bonus> pBonus { get; set; }

	/// <summary>
	/// Returns the internal list itself, not a copy, so changes made through it alter this
	/// BonusList; it is null until the first add.
	/// </summary>
	public List <Bonus> list {
		get { return pBonus ; } 
	}
	public int count { get { return ( pBonus == null ) ? 0 : pBonus.Count ; } }

	/// <summary>
	/// Returns the same internal list after the add. bonusName defaults to null, which only matches
	/// a null name in bonusName and contains.
	/// </summary>
	public List <Bonus> addBonus (BonusType type, double bonusValue, bool isMalus, string bonusName = null) {
		if (pBonus == null) {
			pBonus = new List <Bonus>();
		}
		Bonus newBonus = new Bonus (type, bonusValue, isMalus, bonusName);
		pBonus.Add (newBonus);
		return list;
	}

	public Bonus this [int index] {
		get {
			if (pBonus == null || index < 0 || index >= count) {
				return new Bonus();
			}
			return pBonus [index];
		}
	}

	public void addBonus (Bonus bonus) {
		if (pBonus == null) {
			pBonus = new List <Bonus>();
		}
		pBonus.Add (bonus);
	}

	public void removeBonusAt (int index) {
		if (pBonus == null || index < 0 || index >= count) {
			return;
		}
		pBonus.RemoveAt (index);
	}

	/// <summary>
	/// List.Remove compares the struct field by field and removes only the first equal entry; it
	/// returns null when nothing was ever added.
	/// </summary>
	public List <Bonus> removeBonus (Bonus bonus) {
		if (pBonus == null) {
			return null;
		}
		pBonus.Remove (bonus);
		return pBonus;
	}

	/// <summary>
	/// Returns a new BonusList that holds copies of the matching entries; the result is null rather
	/// than empty when this list never held anything.
	/// </summary>
	public BonusList bonusType (BonusType type) {
		if (pBonus == null) {
			return null;
		}
		BonusList bonusList = new BonusList();
		for (int i = 0, max = count; i < max; i++) {
			if (pBonus [i].type == type) {
				bonusList.addBonus (pBonus [i]);
			}
		}
		return bonusList;
	}

	public BonusList bonusName (string name) {
		if (pBonus == null) {
			return null;
		}
		BonusList bonusList = new BonusList();
		for (int i = 0, max = count; i < max; i++) {
			if (pBonus [i].name == name) {
				bonusList.addBonus (pBonus [i]);
			}
		}
		return bonusList;
	}

	public bool contains (string name) {
		if (pBonus == null) {
			return false;
		}
		for (int i = 0, max = count; i < max; i++) {
			if (pBonus [i].name == name) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Malus entries are skipped unless includeMalus is set, and then they are added with their
	/// stored sign: a bonus of 5 and a malus of 2 of one type give 5, or 7 with includeMalus.
	/// </summary>
	public double addBonusValues (BonusType type, bool includeMalus = false) {
		double val = 0.0;
		for (int i = 0, max = count; i < max; i++) {
			Bonus bonus = pBonus [i];
			if (bonus.type != type || (!includeMalus && bonus.isMalus)) {
				continue;
			}
			val += bonus.value;
		}
		return val;
	}

	public double addMalusValues (BonusType type) {
		double val = 0.0;
		for (int i = 0, max = count; i < max; i++) {
			Bonus bonus = pBonus [i];
			if (bonus.type != type || !bonus.isMalus) {
				continue;
			}
			val += bonus.value;
		}
		return val;
	}

	/// <summary>
	/// Uses the same filter as addBonusValues but negates the total: bonuses of 2 and 3 of one type
	/// give -5.
	/// </summary>
	public double subBonusValues (BonusType type, bool includeMalus = false) {
		double val = 0.0;
		for (int i = 0, max = count; i < max; i++) {
			Bonus bonus = pBonus [i];
			if (bonus.type != type || (!includeMalus && bonus.isMalus)) {
				continue;
			}
			val -= bonus.value;
		}
		return val;
	}

	public BonusList listOnlyMalus {
		get {
			if (pBonus == null) {
				return null;
			}
			BonusList listMalus = new BonusList();
			for (int i = 0, max = count; i < max; i++) {
				Bonus bonus = pBonus [i];
				if (bonus.isMalus) {
					listMalus.addBonus (bonus);
				}
			}
			return listMalus;
		}
	}

	public BonusList listOnlyBonus {
		get {
			if (pBonus == null) {
				return null;
			}
			BonusList listBonus = new BonusList();
			for (int i = 0, max = count; i < max; i++) {
				Bonus bonus = pBonus [i];
				if (!bonus.isMalus) {
					listBonus.addBonus (bonus);
				}
			}
			return listBonus;
		}
	}

	/// <summary>
	/// An empty list yields a map without the "bonusList" key, so fromDictionary returns false for
	/// it.
	/// </summary>
	public Dictionary <string, object> toDictionary () {
		Dictionary <string, object> map = new Dictionary<string, object>();
		if (pBonus == null || count == 0) {
			return map;
		}
		Dictionary <string, object> bonusMap = null;
		List <object> bonusList = new List<object> (count);

		for (int i = 0, imax = count; i < imax; i ++) {
			bonusMap = new Dictionary<string, object>();
			bonusMap ["type"] = pBonus [i].type.ToString();
			bonusMap ["name"] = pBonus [i].name;
			bonusMap ["value"] = pBonus [i].value;
			bonusMap ["isMalus"] = pBonus [i].isMalus;
			bonusList.Add (bonusMap);
		}
		map ["bonusList"] = bonusList;
		return map;
	}

	/// <summary>
	/// Appends to whatever is already held rather than replacing it; missing fields fall back to
	/// BonusType.None, an empty name, 0.0 and not malus.
	/// </summary>
	public bool fromDictionary (Dictionary <string, object> parser) {
		if (parser == null || !parser.ContainsKey ("bonusList")) {
			return false;
		}
		List <object> bonusList = parser ["bonusList"] as List <object>;
		Dictionary <string, object> bonusMap = new Dictionary<string, object>();
		string bName = string.Empty;
		bool bIsMalus = false;
		double bValue = 0.0;
		BonusType bType = BonusType.None;

		for (int i = 0, max = bonusList.Count; i < max; i++) {
			bonusMap = bonusList [i] as Dictionary <string, object>;
			bType = LocalTypes.str2EnumType <BonusType> (ParserUtil.getStringFromDict(bonusMap, "type", BonusType.None.ToString()), BonusType.None);
			bName = ParserUtil.getStringFromDict (bonusMap, "name", string.Empty);
			bValue = ParserUtil.getDoubleFromDict (bonusMap, "value", 0.0);
			bIsMalus = ParserUtil.getBooleanFromDict (bonusMap, "isMalus", false);
			addBonus (bType, bValue, bIsMalus, bName);
		}
		return true;
	}

	public string log () {
		System.Text.StringBuilder sb = new System.Text.StringBuilder();
		for (int i = 0, max = count; i < max; i ++) {
			// The format {2:0.##} prints at most two decimals, so 1.256 shows as 1.26.
			sb.AppendFormat ("Bonus : {0} - Type {1} - Value {2:0.##} - Malus : {3}\n", 
			                 pBonus [i].name, pBonus [i].type.ToString(), pBonus [i].value, pBonus [i].isMalus.ToString());
		}
		return sb.ToString();
	}
}
#endregion
