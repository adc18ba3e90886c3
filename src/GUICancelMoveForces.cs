using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The window that lists the move orders of the cancel queue (those of the unit counter the player
/// clicked), one CancelMoveEntry a row; a row cancels its order. It closes with its last row.
/// </summary>
public class GUICancelMoveForces : MonoBehaviour
{
	public UIGrid grid;
	// A row; without it a plain one is built.
	public GameObject entryPrefab;
	public UILabel sourceLabel;
	public UILabel destinationLabel;
	public UILabel clickToCancelLabel;

	protected List<CancelMoveEntry> pEntries = new List<CancelMoveEntry>();

	void Awake()
	{
		// <------------------ TUT
		if (MonoSingleton<GameController>.Instance.userProfile != null)
		{
			testAutoShowHelpAlert();
		}
		// ------------------ TUT
	}

	void Start()
	{
		if (sourceLabel != null)
		{
			sourceLabel.text = LocalizeManager.Instance.strFor(LocalizedStrCode.GUICancelMove_Source);
		}
		if (destinationLabel != null)
		{
			destinationLabel.text = LocalizeManager.Instance.strFor(LocalizedStrCode.GUICancelMove_Destination);
		}
		if (clickToCancelLabel != null)
		{
			clickToCancelLabel.text = LocalizeManager.Instance.strFor(LocalizedStrCode.GUICancelMove_ClickToCancel);
		}

		OrderList orders = MonoSingleton<GameController>.Instance.orders;
		if (orders == null)
		{
			return;
		}

		foreach (OrderId orderId in orders.cancelQueue)
		{
			CancelMoveEntry entry = createEntry();
			entry.updateEntry(this, orderId);
			pEntries.Add(entry);
		}

		if (grid != null)
		{
			grid.Reposition();
		}
	}

	/// <summary>
	/// Cancels the move order (its units go back to its origin and the player gets his move back),
	/// takes its line off the map and its row off the list.
	/// </summary>
	public void onCancelMoveOrder(OrderId orderId)
	{
		OrderList orders = MonoSingleton<GameController>.Instance.orders;
		if (orders == null || orderId == null)
		{
			return;
		}

		PlayerId playerId = orders.playerForOrderId(orderId);
		MoveOrder order = orderId.toOrder(playerId) as MoveOrder;
		if (order != null && !order.canceled)
		{
			order.cancel(playerId);

			Region origin = order.regionOriginId.toRegion();
			if (origin != null)
			{
				RegionConnection connection = origin.connectionForOrderId(orderId);
				if (connection != null)
				{
					origin.removeConnection(connection.id);
				}
				MonoSingleton<GameController>.Instance.regions.updateViewForRegion(origin, true, true);
			}
		}

		CancelMoveEntry entry = pEntries.Find(e => e != null && e.orderId == orderId);
		if (entry != null)
		{
			pEntries.Remove(entry);
			entry.transform.parent = null;
			Destroy(entry.gameObject);
			if (grid != null)
			{
				grid.Reposition();
			}
		}

		if (pEntries.Count == 0)
		{
			onClose();
		}
	}

	public void onClose()
	{
		MonoSingleton<GameController>.Instance.closeCurrentScene();
	}

	protected CancelMoveEntry createEntry()
	{
		GameObject go = entryPrefab == null ? null : Instantiate(entryPrefab) as GameObject;
		CancelMoveEntry entry = go == null ? null : go.GetComponent<CancelMoveEntry>();
		if (entry == null)
		{
			// a plain row: the unit groups and the slots they take, the labels left out
			go = new GameObject("CancelMoveEntry");
			entry = go.AddComponent<CancelMoveEntry>();
			entry.attackArmyRoot = childObject(go, "Army");
			entry.attackNavyRoot = childObject(go, "Navy");
			entry.unitSlots = new GameObject[] { childObject(go, "Slot0"), childObject(go, "Slot1") };
		}
		go.transform.parent = grid != null ? grid.transform : transform;
		return entry;
	}

	protected static GameObject childObject(GameObject parent, string name)
	{
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		return child;
	}

	// TUT-B : Help
	void testAutoShowHelpAlert()
	{
		if (MonoSingleton<GameController>.Instance.userProfile.showTutorial && MonoSingleton<GameController>.Instance.userProfile.showCancelMoveForcesHelpAlert)
		{
			showHelpAlert();
			// shown once a profile
			MonoSingleton<GameController>.Instance.userProfile.showCancelMoveForcesHelpAlert = false;
		}
	}

	public void onShowHelpAlert()
	{
		showHelpAlert();
	}

	protected void showHelpAlert()
	{
		MonoSingleton<GameController>.Instance.showAlert(LocalizeManager.Instance.strFor(LocalizedStrCode.GameScene_TT_Command_CancelMove).ToUpper(),
		                                                 LocalizeManager.Instance.strFor(LocalizedStrCode.GUICancelMove_HelpAlert),
		                                                 MsBoxType.INFO);
	}
}
