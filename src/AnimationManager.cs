using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Plays the end of the turn on the map, once the orders are executed: each move order done this
/// turn, round after round, highlights its destination for stepDuration seconds, then the views of
/// its two regions show the outcome. Then the executed orders are cleared (ScenarioController does
/// it at once when the animations are off), every region view is brought up to date and the
/// callback is called.
/// </summary>
public class AnimationManager : MonoSingleton<AnimationManager>
{
	public float stepDuration = 0.5f;

	public bool isPlaying { get; protected set; }

	public void startAnimations(PointeurFonction onEnd)
	{
		isPlaying = true;
		StartCoroutine(playAnimations(onEnd));
	}

	protected IEnumerator playAnimations(PointeurFonction onEnd)
	{
		RegionList regions = MonoSingleton<GameController>.Instance.regions;

		foreach (MoveOrder order in executedMoveOrders())
		{
			Region destination = order.regionDestinationId.toRegion();
			if (regions == null || destination == null)
			{
				continue;
			}

			regions.highlightRegion(destination.id, true);
			// the player timer pauses the game's time at the end of the turn: wait in real time
			for (float waited = 0f; waited < stepDuration; waited += Time.unscaledDeltaTime)
			{
				yield return null;
			}
			regions.highlightRegion(destination.id, false);

			regions.updateViewForRegion(order.regionOriginId.toRegion(), true, true);
			regions.updateViewForRegion(destination, true, true);
		}

		OrderList orders = MonoSingleton<GameController>.Instance.orders;
		if (orders != null)
		{
			orders.reset();
		}
		isPlaying = false;

		// the sea zones skipped their anchors while playing
		if (regions != null && regions.list != null)
		{
			foreach (Region region in regions.list)
			{
				regions.updateViewForRegion(region, true, true);
			}
		}

		if (onEnd != null)
		{
			onEnd();
		}
	}

	/// <summary>
	/// The move orders of every player executed this turn, by round.
	/// </summary>
	protected List<MoveOrder> executedMoveOrders()
	{
		// OrderBy keeps the players' order within a round
		return DraftUtils.moveOrders().Where(order => order.done && !order.canceled).OrderBy(order => order.round).ToList();
	}
}
