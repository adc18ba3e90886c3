using System;
using System.Collections.Generic;

/// <summary>
/// The yearly budget of the computer player: what it spends on builds, fortifications, economic
/// help, spies and subversion. play() runs it once a year, in spring.
/// </summary>
public partial class TallenorIA
{
	/// <summary>
	/// Spends the year's budget. Each line (army, navy, fortification, economic help, spy,
	/// subversion) gets its profile share (distKey) of the treasury as it stood at the start. A line
	/// buys as many of its orders as its money pays for, but only when that reaches the profile's
	/// threshold count; otherwise it buys nothing. Lines run from the dearest unit price to the
	/// cheapest and each hands what it leaves unspent to the next, so the small change ends on the
	/// cheap orders. With a treasury of 40,000 and an army key of 0.25, the army line has 10,000; at
	/// 300 a life point that buys 33 life points (above a threshold of 10) and passes 100 on.
	/// Moves are not part of the budget: they cost nothing.
	/// </summary>
	protected void computeBudget(ScenarioController sController, AIProperties aiProps)
	{
		if (sController == null || sController.players == null || sController.players.current == null)
		{	return;	}

		Nation nation = sController.players.current.nationId.toNation();

		if (nation == null)
		{	return;	}

		ulong startTreasury = this.treasury(sController);

		this.logToFile("\n ********** BUDGET **********");
		this.logToFile("Treasury : " + this.formatPrice(startTreasury));

		List<IABudgetComponent> components = new List<IABudgetComponent>(6);

		components.Add(new IABudgetComponent(OrderType.Build, aiProps.thresholdProp.army, aiProps.distKeyPercentProp.army,
		                                     nation.costForUnitType(UnitType.Army, 1), UnitType.Army));
		components.Add(new IABudgetComponent(OrderType.Build, aiProps.thresholdProp.navy, aiProps.distKeyPercentProp.navy,
		                                     nation.costForUnitType(UnitType.Navy, 1), UnitType.Navy));
		components.Add(new IABudgetComponent(OrderType.Fortify, aiProps.thresholdProp.fortification, aiProps.distKeyPercentProp.fortification,
		                                     PreferencesManager.fortifyAmount));
		components.Add(new IABudgetComponent(OrderType.EconomicHelp, aiProps.thresholdProp.ecoHelp, aiProps.distKeyPercentProp.ecoHelp,
		                                     PreferencesManager.economicHelpLoanStep));
		// A spy costs more in a fortified region; the dearer price keeps the line within its share.
		components.Add(new IABudgetComponent(OrderType.Spy, aiProps.thresholdProp.spy, aiProps.distKeyPercentProp.spy,
		                                     Math.Max(PreferencesManager.spyUnfortifiedRegionCost, PreferencesManager.spyFortifiedRegionCost)));
		components.Add(new IABudgetComponent(OrderType.Subversion, aiProps.thresholdProp.subversion, aiProps.distKeyPercentProp.subversion,
		                                     PreferencesManager.subversionAmountStep));

		components.Sort(new IABudgetComponentSinglePriceComparer());

		ulong carry = 0;

		foreach (IABudgetComponent component in components)
		{
			string lineName = (component.orderType == OrderType.Build ? component.unitType.ToString() : component.orderType.ToString());

			ulong budget = (ulong)component.distKeyPrice(startTreasury) + carry;

			// Orders already given this turn have been paid, so a line never plans beyond what is
			// left.
			budget = Math.Min(budget, this.treasury(sController));
			carry = budget;

			if (component.singlePrice == 0)
			{
				this.logToFile(string.Format("\n - {0, -14} budget {1} : no unit price, skipped.", lineName, this.formatPrice(budget)));
				continue;
			}

			ulong count = budget / component.singlePrice;

			this.logToFile(string.Format("\n - {0, -14} key {1:0.##} % + carry -> budget {2} / price {3} = {4} (threshold {5} = {6})",
			                             lineName, component.distKey * 100, this.formatPrice(budget), this.formatPrice(component.singlePrice),
			                             count, component.threshold, this.formatPrice(component.thresholdPrice())));

			if (count == 0 || count < component.threshold)
			{
				this.logToFile("\tBelow threshold, the budget goes to the next line.");
				continue;
			}

			uint orderCount = (uint)Math.Min(count, (ulong)uint.MaxValue);
			ulong treasuryBefore = this.treasury(sController);

			switch (component.orderType)
			{
				case OrderType.Build:
					this.actionBuild(sController, component.unitType, orderCount);
					break;
				case OrderType.Fortify:
					this.actionBuyFortification(sController, orderCount);
					break;
				case OrderType.EconomicHelp:
					this.actionEcoHelp(sController, (ulong)orderCount * component.singlePrice);
					break;
				case OrderType.Spy:
					this.actionSpy(sController, orderCount);
					break;
				case OrderType.Subversion:
					this.actionSubversion(sController, (int)Math.Min(orderCount, (uint)int.MaxValue));
					break;
			}

			// These orders are paid when they are given, so the treasury tells what the line
			// really spent: fewer regions to spy or fortify than planned, no port for a fleet or no
			// region to help leave the rest of the budget to the next line.
			ulong treasuryAfter = this.treasury(sController);
			ulong spent = (treasuryBefore > treasuryAfter ? treasuryBefore - treasuryAfter : 0);

			carry = (spent >= budget ? 0 : budget - spent);

			this.logToFile("\tSpent " + this.formatPrice(spent) + ", " + this.formatPrice(carry) + " goes to the next line.");
		}

		this.logToFile("\nUnspent budget : " + this.formatPrice(carry) + " - Treasury left : " + this.formatPrice(this.treasury(sController)));
		this.logToFile("\n ********** END BUDGET **********\n");
	}
}
