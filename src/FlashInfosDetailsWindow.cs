/*
 * Window listing the current player's flash infos. On Start it hides itself, then builds one entry
 * per info from the prefab under the grid, routing each entry's clicks to onClicDetails, which
 * fills the details window and shows it. show opens the window only when the current player has
 * infos, and otherwise raises an alert whose OK callback does nothing.
 */
using UnityEngine;

public class FlashInfosDetailsWindow : MonoBehaviour {
	public UIGrid rootFlashInfoEntry;
	public FlashInfoEntry prefabFlashInfoEntry;

	public InfosEventWindow infosEventWindow;
	public UIButton buttonFlashInfosDetails;

	void Start () {
		//start hidden
		hide();

		// Entries are built only when a scenario with a current player exists and both the prefab
		// and the grid are set; otherwise the list stays empty.
		if( MonoSingleton<GameController>.Instance.scenario == null || MonoSingleton<GameController>.Instance.scenario.players == null 
			|| MonoSingleton<GameController>.Instance.scenario.players.current == null || prefabFlashInfoEntry == null || rootFlashInfoEntry == null ) return;
		
		TallenorFlashInfo[] infos = MonoSingleton<TallenorFlashInfoManager>.Instance.infosEventsForPlayer(MonoSingleton<GameController>.Instance.scenario.players.current.id);
		if(infos == null) return;

		FlashInfoEntry entry = null;
		int c = infos.Length; for( int i = 0; i < c; ++i ) {
			entry = ( FlashInfoEntry)Instantiate( prefabFlashInfoEntry );
			if( entry == null ) continue;
			
			//configure
			entry.setFlashInfo( infos[ i ] );
			//send click events
			entry.flashInfoDelegate = onClicDetails;
			
			// Each entry is parented and its local transform reset, so the grid places it from
			// position zero at unit scale.
			entry.transform.parent = rootFlashInfoEntry.transform;
			entry.transform.localPosition = Vector3.zero;
			entry.transform.localRotation = Quaternion.identity;
			entry.transform.localScale = Vector3.one;
	
		}

		// Flags the grid to lay out its children again, including the entries just added.
		rootFlashInfoEntry.repositionNow = true;
	}

	
	public void show () {
		if( MonoSingleton<GameController>.Instance.scenario == null || MonoSingleton<GameController>.Instance.scenario.players == null || MonoSingleton<GameController>.Instance.scenario.players.current == null 
				|| MonoSingleton<TallenorFlashInfoManager>.Instance.infosEventsForPlayer(MonoSingleton<GameController>.Instance.scenario.players.current.id) == null ) {
			MonoSingleton<AlertManager>.Instance.alertNoFlashInfoEvents( new simpleMsBoxEvent( okAlert ) );
		} else {
			gameObject.SetActive( true );
		}
	}

	public void hide () {
		gameObject.SetActive( false );
	}
	

	public void onClicDetails( TallenorFlashInfo info ) {
		if( infosEventWindow == null ) return;
		infosEventWindow.setInfosEvents( info );
		infosEventWindow.show();
	}

	protected void okAlert() {
	}
}
