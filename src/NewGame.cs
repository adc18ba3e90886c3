/*
 * Drives the new-game screen. On wake it resets the scenario that is already selected. On start it
 * copies each player's saved type from the user profile. On Return or the launch button it checks
 * the player mix before starting. Launching first makes player 0 current, gives each computer
 * player a TallenorIA and writes every type back to the profile, then either launches or raises an
 * alert; only the no-human alert gets an OK callback, which launches, and every cancel does
 * nothing. Closing drops the scenario instead.
 */
using UnityEngine;

public class NewGame : MonoBehaviour {

    private void Awake() {
        // Both the scenario holder and its current scenario may be null; reset runs only when both
        // exist.
        if (MonoSingleton<GameController>.Instance.scenario != null && MonoSingleton<GameController>.Instance.scenario.current != null) {
            MonoSingleton<GameController>.Instance.scenario.current.reset();
        }
    }

    // Use this for initialization
    void Start() {
        if (MonoSingleton<GameController>.Instance.players == null || MonoSingleton<GameController>.Instance.userProfile == null) {
            return;
        }
        
        Player player = null;
        // Each type is looked up in the profile by player id, not by the list index i.
        for (int i = 0, nb = MonoSingleton<GameController>.Instance.players.count; i < nb; i++) {
            player = MonoSingleton<GameController>.Instance.players.playerAtIndex(i);
            player.playerType = MonoSingleton<GameController>.Instance.userProfile.typeForPlayer(player.id);
        }
    }
	
	// Update is called once per frame
	void Update () {
        // GetKeyDown is true only on the frame the key is pressed, so holding Return calls the
        // launch once.
        if (Input.GetKeyDown(KeyCode.Return)) {
            onLaunchNewGame();
        }
	}

    public void onLaunchNewGame() {
        if (MonoSingleton<GameController>.Instance.players == null) {
            return;
        }

        int nbPlayers = MonoSingleton<GameController>.Instance.players.count;
        if (nbPlayers > 0) {
            // The first player in the list becomes the current player; with no players, current is
            // left unchanged.
            MonoSingleton<GameController>.Instance.players.current = MonoSingleton<GameController>.Instance.players.playerAtIndex(0);
        }

        Player player = null;
        for (int i = 0; i < nbPlayers; i++) {
            player = MonoSingleton<GameController>.Instance.players.playerAtIndex(i);
            if (player == null) {
                continue;
            }

            // Only Computer players get a new TallenorIA; other types are not touched here.
            if (player.playerType == PlayerType.Computer) {
                player.setIA(new TallenorIA());
            }
	
	        // Types are saved to the profile before the checks below, so they persist even when an
	        // alert cancels the launch.
	        MonoSingleton<GameController>.Instance.userProfile.setTypeForPlayer(player.id, player.playerType);
        }

        // Worked cases: 0 humans and 0 computers, or 1 human and 0 computers (total 1 < 2), show
        // the cancel-only alert. 0 humans with 2 computers asks for confirmation, and OK launches.
        // 1 human and 1 computer launches at once.
        if (MonoSingleton<GameController>.Instance.players.nbHumanPlayers == 0 && MonoSingleton<GameController>.Instance.players.nbComputerPlayers == 0) {
            MonoSingleton<AlertManager>.Instance.alertOnlyMinorPlayerOnLaunchNewGame(new simpleMsBoxEvent(cancelAlertLaunchNewGame));
        }
        else if (MonoSingleton<GameController>.Instance.players.nbHumanPlayers == 0) {
            MonoSingleton<AlertManager>.Instance.alertNoHumanPlayerOnLaunchNewGame(new simpleMsBoxEvent(okAlertLaunchNewGame), new simpleMsBoxEvent(cancelAlertLaunchNewGame));
        }
        else if (MonoSingleton<GameController>.Instance.players.nbHumanPlayers + MonoSingleton<GameController>.Instance.players.nbComputerPlayers < 2) {
            MonoSingleton<AlertManager>.Instance.alertOnlyMinorPlayerOnLaunchNewGame(new simpleMsBoxEvent(cancelAlertLaunchNewGame));
        }
        else {
            this.launchNewGame();
        }
    }

    public void okAlertLaunchNewGame() {
        this.launchNewGame();
    }

    private void launchNewGame() {
        MonoSingleton<SoundManager>.Instance.playSFX(PreferencesManager.GUI_LaunchGame);
        MonoSingleton<GameController>.Instance.launchNewGame();
    }

    public void cancelAlertLaunchNewGame() {
        // nothing to do
    }

    /// <summary>
    /// Closed without a launch, the screen leaves no game behind.
    /// </summary>
    public void onClose() {
        MonoSingleton<GameController>.Instance.scenario = null;
        MonoSingleton<GameController>.Instance.closeCurrentScene();
    }

    public void onShowHelpAlert() {
        showHelpAlert();
    }

    protected void showHelpAlert() {
        MonoSingleton<GameController>.Instance.showAlert(MonoSingleton<LocalizeManager>.Instance.strFor(LocalizedStrCode.NewGame_Title).ToUpper(), 
                                                        MonoSingleton<LocalizeManager>.Instance.strFor(LocalizedStrCode.NewGame_HelpAlert), 
                                                        MsBoxType.INFO, 
                                                        null, null, null);
    }

    public void onInFrontEvent() {
    }
}
