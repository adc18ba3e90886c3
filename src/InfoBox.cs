using UnityEngine;

/// <summary>
/// The game scene's message box: the start of a player's turn (his nation and the moves he has)
/// and the start of the battles. A click on it, or show(false), closes it and calls back the
/// function given when it was shown, once.
/// </summary>
public class InfoBox : MonoBehaviour
{
	public UILabel titleLabel;
	public UILabel messageLabel;
	public UILabel closeLabel;
	public UISprite nationFlag;
	// What is shown and hidden; the box's own object when unset.
	public GameObject box;

	protected bool pVisible = false;
	protected PointeurFonction pOnClose;

	public bool isVisible
	{
		get { return pVisible; }
	}

	void Awake()
	{
		// hidden until shown; a box activated by show stays shown
		if (!pVisible)
		{
			visualRoot.SetActive(false);
		}
	}

	public void show(bool show)
	{
		pVisible = show;
		visualRoot.SetActive(show);

		if (!show && pOnClose != null)
		{
			// cleared first: the callback may show the box again
			PointeurFonction onClose = pOnClose;
			pOnClose = null;
			onClose();
		}
	}

	/// <summary>
	/// The start of the player's turn; onClose is called when the box closes.
	/// </summary>
	public void showNewPlayerTurnInfos(Player player, PointeurFonction onClose)
	{
		Nation nation = (player != null && player.nationId.valid()) ? player.nationId.toNation() : null;

		setTexts(LocalizeManager.Instance.strFor(LocalizedStrCode.GUIInfoBox_StartTurn),
		         string.Format("{0}\n{1} : {2}",
		                       nation == null ? string.Empty : nation.nameM,
		                       LocalizeManager.Instance.strFor(LocalizedStrCode.GUIInfoBox_PossibleActionsThisTurn),
		                       LocalizeManager.formatLocalNumber(player == null ? 0 : player.orderCountLeft(UnitType.Army))),
		         nation);
		pOnClose = onClose;
		show(true);
	}

	/// <summary>
	/// The start of the battles that end the turn; onClose is called when the box closes.
	/// </summary>
	public void showPreBattleInfos(PointeurFonction onClose)
	{
		setTexts(LocalizeManager.Instance.strFor(LocalizedStrCode.GUIInfoBox_StartBattle), string.Empty, null);
		pOnClose = onClose;
		show(true);
	}

	// NGUI's click on the box's collider
	void OnClick()
	{
		show(false);
	}

	protected GameObject visualRoot
	{
		get { return box != null ? box : gameObject; }
	}

	protected void setTexts(string title, string message, Nation nation)
	{
		if (titleLabel != null)
		{
			titleLabel.text = title;
		}
		if (messageLabel != null)
		{
			messageLabel.text = message;
		}
		if (closeLabel != null)
		{
			closeLabel.text = LocalizeManager.Instance.strFor(LocalizedStrCode.GUIInfoBox_ClicToClose);
		}
		if (nationFlag != null)
		{
			nationFlag.spriteName = ResourceManager.flagNameForNation(nation);
			nationFlag.enabled = nation != null;
		}
	}
}
