/*
 * Components that seed debug widgets from the live game state when they initialise: the current
 * player's treasury, fields of the currently selected region, and the scenario's season. Each one
 * checks that the state it reads exists. When it does and the widget component is present, the
 * value is written and the method returns. Otherwise the widget is greyed out through a UIButton
 * if there is one, and the whole GameObject is deactivated if not. The label and input
 * initialisers disable their own MonoBehaviour after running once.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[RequireComponent(typeof(UIInput))]
public class InitDebugInputTreasury : MonoBehaviour {
	void Awake () {
		var inputComp = GetComponent<UIInput>();
		if ((GameController.Instance.players != null) && 
			(GameController.Instance.players.current != null)) {
			// A player whose nation id is not valid shows a treasury of 0. The amount is formatted
			// as local currency and set as the input's default text.
			var treasury = (GameController.Instance.players.current.nationId.valid()) ? 
				GameController.Instance.players.current.nationId.toNation().treasury : 0;
			inputComp.defaultText = LocalizeManager.formatLocalDevise(treasury);
		} else {inputComp.enabled = false;}
		this.enabled = false;
	}
}

public class InitDebugMinorCheckBox : MonoBehaviour {
	void Awake () {
		if (GameController.Instance.regions != null &&
			GameController.Instance.regions.currentSelected != null) {
			var toggle = GetComponent<UIToggle>();
			if (toggle != null) {
				// The checkbox starts ticked only if the region belongs to a valid nation that is
				// minor; a region with no valid nation counts as not minor.
				toggle.startsActive = (GameController.Instance.regions.currentSelected.nationId.valid()) ? 
					GameController.Instance.regions.currentSelected.nationId.toNation().isMinor : false;
				return;
			}
		}
		var button = GetComponent<UIButton>();
		if (button != null) {
			button.isEnabled = false;
			return;
		}
		gameObject.SetActive(false);
	}
}

public class InitDebugNationalityList : MonoBehaviour {
	private String nullNation = "None";
	void Start () {
		if (GameController.Instance.regions != null) {
			var nationItemList = GetComponent<UIPopupList>();
			if (GameController.Instance.regions.currentSelected != null &&
				nationItemList != null) {
				// The options are every nation alias followed by the extra entry "None", which
				// stands for a region with no nation.
				var nationalities = new List<String>(GameController.Instance.nations.nationsAlias());
				nationalities.Add(nullNation);
				nationItemList.items = nationalities;
				var regionNation = GameController.Instance.nations.nationWithId(GameController.Instance.regions.currentSelected.nationId);
				// If nationWithId finds no nation for the region's id, "None" is selected.
				nationItemList.value = (regionNation == null) ? nullNation : regionNation.alias;
				return;
			}
			// Reached with a null popup when the component is absent, so the popup is only disabled
			// when it exists.
			if (nationItemList != null) nationItemList.enabled = false;
		}
		// Also reached when regions is null. In that case the popup itself is left enabled, and
		// only the button or the GameObject is affected.
		var button = GetComponent<UIButton>();
		if (button != null) {
			button.isEnabled = false;
			return;
		}
		gameObject.SetActive(false);
	}
}

public class InitDebugPortCheckBox : MonoBehaviour {
	void Awake () {
		if (GameController.Instance.regions != null &&
			GameController.Instance.regions.currentSelected != null) {
			var toggle = GetComponent<UIToggle>();
			if (toggle != null) {
				toggle.startsActive = GameController.Instance.regions.currentSelected.port;
				return;
			}
		}
		var button = GetComponent<UIButton>();
		if (button != null) {
			button.isEnabled = false;
			return;
		}
		gameObject.SetActive(false);
	}
}

[RequireComponent(typeof(UILabel))]
public class InitDebugRegionIDLabel : MonoBehaviour {
	void Awake () {
		var regionIdLabel = GetComponent<UILabel>();
		if (GameController.Instance.regions != null &&
			GameController.Instance.regions.currentSelected != null) {
				regionIdLabel.text = GameController.Instance.regions.currentSelected.id.ToString();
		} else {regionIdLabel.enabled = false;}
		this.enabled = false;
	}
}

[RequireComponent(typeof(UILabel))]
public class InitDebugRegionPositionLabel : MonoBehaviour {
	void Awake () {
		var regionPositionLabel = GetComponent<UILabel>();
		if (GameController.Instance.regions != null &&
			GameController.Instance.regions.currentSelected != null) {
			// Produces text such as "x : 1.5 y : 0 z : -2" from the region's position components.
			regionPositionLabel.text = "x : " + GameController.Instance.regions.currentSelected.position.x.ToString() +
									" y : " + GameController.Instance.regions.currentSelected.position.y.ToString() +
									" z : " + GameController.Instance.regions.currentSelected.position.z.ToString();
		} else {regionPositionLabel.enabled = false;}
		this.enabled = false;
	}
}

public class InitDebugSeaPortCheckBox : MonoBehaviour {
	void Awake () {
		if (GameController.Instance.regions != null &&
			GameController.Instance.regions.currentSelected != null) {
			var toggle = GetComponent<UIToggle>();
			if (toggle != null) {
				toggle.startsActive = GameController.Instance.regions.currentSelected.seaPort;
				return;
			}
		}
		var button = GetComponent<UIButton>();
		if (button != null) {
			button.isEnabled = false;
			return;
		}
		gameObject.SetActive(false);
	}
}

public class InitDebugSeasonList : MonoBehaviour {
	void Start () {
		if ((GameController.Instance.scenario != null) && 
			(GameController.Instance.scenario.current != null)) {
			var seasonList = GetComponent<UIPopupList>();
			if (seasonList != null) {
				// The items are the values of the dictionary built from SeasonType. The selected
				// value is the current season's ToString() text.
				seasonList.items = new List<String>(LocalTypes.enum2Dictionary<SeasonType>().Values);
				seasonList.value = GameController.Instance.scenario.current.season.ToString();
				return;
			}
		}
		var button = GetComponent<UIButton>();
		if (button != null) {
			button.isEnabled = false;
			return;
		}
		gameObject.SetActive(false);
	}
}

public class InitDebugSupplyCenterCheckBox : MonoBehaviour {
	void Awake () {
		if (GameController.Instance.regions != null &&
			GameController.Instance.regions.currentSelected != null) {
			var toggle = GetComponent<UIToggle>();
			if (toggle != null) {
				toggle.startsActive = GameController.Instance.regions.currentSelected.supplyCenter;
				return;
			}
		}
		var button = GetComponent<UIButton>();
		if (button != null) {
			button.isEnabled = false;
			return;
		}
		gameObject.SetActive(false);
	}
}
