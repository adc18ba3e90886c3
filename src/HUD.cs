/*
 * Screen HUD for the game scene: it links the season, nation, flash-info, region and timer widgets
 * plus several labels, and refreshes them from the GameController scenario when outside code calls
 * its public update and show methods. Most of these return early when their widget is not
 * assigned. Start hides the autosave marker and refreshes year, season and region; OnEnable
 * repeats that refresh on every reactivation, and because Unity runs OnEnable before Start on
 * first activation, the first refresh happens twice.
 */
using UnityEngine;

public class HUD : MonoBehaviour {
	public HUDSeasons seasonsRoot;
	public HUDNations nationsRoot;
	public HUDInfosEvents infosEventWidget;
	public HUDRegionInfos regionInfos;
	
	public PlayerTimer playerTimer;

	public GameObject autosave;

	public UILabel yearLabel;
	public UILabel treasuryLabel;
	public UILabel scoreLabel;
	public UILabel movementLeftLabel;

	public UIButton endTurnButton;

	// Use this for initialization
	void Start () {
		this.showAutoSave (false);
		this.updateHUDInfos();
	}

	void OnEnable () {
		this.updateHUDInfos ();
	}

	public void setUserInteractions(bool allowed){
		// Applies the same flag to the nation row's colliders and to the end turn button, so both
		// lock and unlock together.
		this.nationsRoot.setUserInteractions(allowed);
		
		if(this.endTurnButton != null){
			this.endTurnButton.enabled = allowed;
		}
	}



	// Autosave
	public void showAutoSave(bool show)
	{
		if( this.autosave != null )
		{
			this.autosave.SetActive (show);
		}
	}

	public void updateHUDRegionInfos(){
		// The panel is shown only while a region is selected; deactivating its GameObject triggers
		// HUDRegionInfos.OnDisable, which also disables some of its labels and sprites.
		if(this.regionInfos != null){
			if(GameController.Instance.regions.currentSelected!= null)
			{
				this.regionInfos.gameObject.SetActive(true);
				this.regionInfos.updateInfos();
			}else{
				this.regionInfos.gameObject.SetActive(false);
			}
		}
	}

	public void updateHUDNationFlags()
	{
		if (this.nationsRoot != null){
			// Current nation
			Nation currentNation=null;
			BetterList<NationFlagType> affectedNationFlags=null;
			
			// Without a player list both values stay null, which becomes the Undefined flag and an
			// empty list in setNation.
			if(MonoSingleton<GameController>.Instance.scenario.players != null){
				// The current nation is used only while its player is still playing; otherwise the
				// big flag falls back to Undefined.
				if(MonoSingleton<GameController>.Instance.scenario.players.current != null
				   && MonoSingleton<GameController>.Instance.scenario.players.current.playing){
					currentNation= MonoSingleton<GameController>.Instance.scenario.players.current.nationId.toNation();
				}

				// Other player's nation
				affectedNationFlags = new BetterList<NationFlagType>();
				Player[] opponents= MonoSingleton<GameController>.Instance.scenario.players.nonActivePlayerList;
				int opponentsCount= opponents==null?0:opponents.Length;
				Nation opponentNation=null;
				// Each non-active player's flag is collected, skipping ids that resolve to no
				// nation; HUDNations receives them as its eliminated list. Example: current player
				// France with Germany non-active gives France highlighted and Germany greyed out.
				for (int i = 0; i < opponentsCount; i++) {
					opponentNation= opponents[i].nationId.toNation();
					if(opponentNation==null) continue;
					affectedNationFlags.Add(opponentNation.flagType);
				}
			}
			
			this.nationsRoot.setNation(currentNation==null?NationFlagType.Undefined:currentNation.flagType, affectedNationFlags==null?null:affectedNationFlags.ToArray() );
		}
	}
	
	public void updateHUDPlayerInfos(bool show = true) {
		if(MonoSingleton<GameController>.Instance.scenario.players == null
		   || MonoSingleton<GameController>.Instance.scenario.players.current == null)
			return;

		// PlayerData
		Player currentPlayer = MonoSingleton<GameController>.Instance.scenario.players.current;

		if(this.treasuryLabel != null)
		{

			ulong amount = (currentPlayer.nationId.valid()?currentPlayer.nationId.toNation().treasury:0);
			// With show false each label gets a dash placeholder instead of the player's figures;
			// an invalid nation id reads as a zero treasury.
			this.treasuryLabel.text = show ? LocalizeManager.formatLocalDevise(amount) : " - ";
		}
		
		if(this.scoreLabel != null)
		{
			this.scoreLabel.text = show ? LocalizeManager.formatLocalNumber(currentPlayer.score) : " - ";
		}
		
		if(this.movementLeftLabel != null)
		{
			// Shows only the army orders left, not the naval ones.
			this.movementLeftLabel.text = show ? currentPlayer.orderCountLeft(UnitType.Army).ToString() : " - ";
		}
	}
	
	public void updateHUDInfos()
	{
		// Year
		if(this.yearLabel != null && MonoSingleton<GameController>.Instance.scenario.current != null)
		{
			this.yearLabel.text = MonoSingleton<GameController>.Instance.scenario.current.year.ToString();
		}
		
		// Season
		if(this.seasonsRoot != null && MonoSingleton<GameController>.Instance.scenario.current != null){
			this.seasonsRoot.setSeason(MonoSingleton<GameController>.Instance.scenario.current.season);
		}
		
		this.updateHUDRegionInfos();
	}
	
	// PlayerTimer
	public void resetPlayerTimer()
	{
		if(this.playerTimer == null) return;
		
		this.playerTimer.setTimer(PreferencesManager.playingTurnDuration);
	}
	public void showPlayerTimer(bool show, bool startOnShow)
	{
		if(this.playerTimer == null) return;
		
		if(show){
			// Each show resets the countdown to the full turn duration, discarding any partial
			// countdown; it starts only when startOnShow is set.
			this.playerTimer.setTimer(PreferencesManager.playingTurnDuration);
			
			if(startOnShow){ this.playerTimer.startTimer();}
		} else{
			this.playerTimer.stopTimer();
		}
		


		this.playerTimer.showTimer(show);
	}
	public void setPlayerPaused(bool paused = true)
	{
		if(this.playerTimer == null) return;

		if(paused){
			this.playerTimer.pauseTimer();
		}else{
			this.playerTimer.resumeTimer();
		}

	}
	public void setPlayerTimerCallback(PlayerTimer.callback callback){
		if(this.playerTimer == null) return;

		this.playerTimer.setEndTimerCallback(callback);
	}

	// Infos Events
	public bool infosEventVisible{
		// Asks the widget's windowVisible(), whereas isFlashInfoWindowVisible below reads its
		// visible member instead.
		get{
			return this.infosEventWidget != null && this.infosEventWidget.windowVisible();
		}
	}
	
	public void setInfosEvent( TallenorFlashInfo[] flashInfos ){
		
		if(this.infosEventWidget == null) return;
		
		this.infosEventWidget.setInfosEvents(flashInfos);
	}
	public void addInfosEvent( TallenorFlashInfo flashInfos ){
		
		if(this.infosEventWidget == null) return;
		
		this.infosEventWidget.addInfoEvent(flashInfos, true);
	}
	public void clearInfosEvents(){
		if(this.infosEventWidget == null) return;
		
		this.infosEventWidget.clear();
	}
	
	public void showInfosEvents(bool show){
		if(this.infosEventWidget == null) return;
		
		this.infosEventWidget.show(show);
	}
	
	public bool isFlashInfoWindowVisible()
	{
		if(this.infosEventWidget == null) return false;
		return this.infosEventWidget.visible;
	}
}
