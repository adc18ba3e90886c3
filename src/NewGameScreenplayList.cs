/*
 * Builds and navigates the scenario picker. Start scans the game maps directory and, for each
 * non-empty subfolder, instantiates a ScreenplayEntity under this grid, loads that folder's
 * scenario and localization files in the current locale, and wires the entity's info button to
 * showSelectScreenplayInfos. It then lays out the grid, reselects the profile's last scenario or
 * else the first entry, and shows the up and down buttons only for long lists. The selection
 * methods rebuild the entry list from the child transforms on every call, so child order is list
 * order.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

[RequireComponent(typeof(UIGrid))]
public class NewGameScreenplayList : MonoBehaviour {

    public NewGameScreenplayNavButton   navScrButtonUp           = null;
    public NewGameScreenplayNavButton   navScrButtonDown         = null;
    public ScreenplayEntity             screenPlayEntityPrefab   = null;
    /// <summary>
    /// Navigation buttons appear only when the entry count is greater than this; with 3, four or
    /// more entries show them.
    /// </summary>
    public int                          scenarioCountToShowNavButtons = 3;
    public ScreenplayInfos              screenPlayInfos          = null;

    // Use this for initialization
    void Start() {
        // Without a scenario holder or a user profile the list stays empty and the nav buttons
        // keep their scene state.
        if (MonoSingleton<GameController>.Instance.scenario == null || MonoSingleton<GameController>.Instance.userProfile == null) {
            return;
        }
	
        if (this.screenPlayInfos != null) {
            this.screenPlayInfos.show(false);
        }

        UIGrid ui_grid = this.GetComponent<UIGrid>();

        DirectoryInfo[] dirs = SystemUtil.getAllDirNameFromPath(PreferencesManager.pathToGameMapsDir);
        int dirsLen = dirs == null ? 0 : dirs.Length;

        ScenarioModel scenario = null;
        for (int i = 0; i < dirsLen; i++) {
            // Cleared each pass so the ref argument below starts null rather than holding the
            // previous folder's scenario.
            scenario = null;
            if (this.screenPlayEntityPrefab == null || !this.isScenarioDirectoryValid(dirs[i])) {
                continue;
            }

            ScreenplayEntity scrEntity = Instantiate(this.screenPlayEntityPrefab) as ScreenplayEntity;
            if (scrEntity == null) {
                continue;
            }

            ScenarioController.loadScenarioFile(SystemUtil.combinePath(PreferencesManager.pathToGameMapsDir, dirs[i].Name, PreferencesManager.scenarioDataFileName),
                                                SystemUtil.combinePath(PreferencesManager.pathToGameMapsDir, dirs[i].Name, PreferencesManager.localizationScenarioDataFileName), 
                                                MonoSingleton<LocalizeManager>.Instance.currentLocale,
                                                ref scenario);

            // setScenario ignores a null scenario, so an entry whose file yielded none keeps the
            // prefab's label and a null scenarioName.
            scrEntity.setScenario(scenario);
            scrEntity.onSelectInfosDelegate = showSelectScreenplayInfos;
            scrEntity.transform.parent = this.transform;
            scrEntity.transform.localScale = this.transform.localScale;
            scrEntity.transform.position = this.transform.localScale;
        }
        
        ui_grid.Reposition();

        // selectByName returns false for an empty name or no match, which falls back to the first
        // entry; with no entries, nothing is selected.
        if (!this.selectByName(MonoSingleton<GameController>.Instance.userProfile.lastScenario)) {
            this.selectAtIndex(0);
        }

        this.showNavButtons();
    }

    /// <summary>
    /// Fills the info panel from GameController's current scenario, not from the entity that raised
    /// the callback. setScenario runs before show so that the panel's OnEnable finds the image to
    /// load.
    /// </summary>
    public void showSelectScreenplayInfos() {
        if (this.screenPlayInfos == null) {
            return;
        }

        this.screenPlayInfos.setScenario(MonoSingleton<GameController>.Instance.scenario.current);
        this.screenPlayInfos.show(true);
    }

    public void selectAtIndex(int index) {
        if (index < 0) {
            return;
        }

        List<ScreenplayEntity> childScreenplayList = new List<ScreenplayEntity>();

        ScreenplayEntity screeplay = null;
        foreach (Transform child in this.transform) {
            screeplay = child.GetComponent<ScreenplayEntity>();
            if (screeplay != null) {
                childScreenplayList.Add(screeplay);
            }
        }

        // An index past the last entry, including any index on an empty list, is ignored.
        if (index >= childScreenplayList.Count) {
            return;
        }

        childScreenplayList[index].select();
    }

    public bool selectByName(string name) {
        if (string.IsNullOrEmpty(name)) {
            return false;
        }

        ScreenplayEntity screeplay = null;
        foreach (Transform child in this.transform) {
            screeplay = child.GetComponent<ScreenplayEntity>();
            // Matches scenarioName exactly and case-sensitively; the first match in child order
            // wins.
            if (screeplay != null && screeplay.scenarioName != null && screeplay.scenarioName.Equals(name)) {
                screeplay.select();
                return true;
            }
        }

        return false;
    }

    public void selectNextScenario() {
        List<ScreenplayEntity> childScreenplayList = new List<ScreenplayEntity>();

        ScreenplayEntity screeplay = null;
        foreach (Transform child in this.transform) {
            screeplay = child.GetComponent<ScreenplayEntity>();
            if (screeplay != null) {
                childScreenplayList.Add(screeplay);
            }
        }

        int childScreenplayListCount = childScreenplayList.Count;
        for (int i = 0; i < childScreenplayListCount; i++) {
            // Wraps around: with 4 entries and entry 3 selected, (3 + 1) % 4 = 0 selects the
            // first. Setting i to the count ends the loop after one move. If nothing is selected,
            // nothing changes.
            if (childScreenplayList[i].selected()) {
                childScreenplayList[(i + 1) % childScreenplayListCount].select();
                i = childScreenplayListCount;
            }
        }
    }

    public void selectPreviousScenario() {
        List<ScreenplayEntity> childScreenplayList = new List<ScreenplayEntity>();

        ScreenplayEntity screeplay = null;
        foreach (Transform child in this.transform) {
            screeplay = child.GetComponent<ScreenplayEntity>();
            if (screeplay != null) {
                childScreenplayList.Add(screeplay);
            }
        }

        int childScreenplayListCount = childScreenplayList.Count;
        for (int i = 0; i < childScreenplayListCount; i++) {
            if (childScreenplayList[i].selected()) {
                // At entry 0 the index wraps to the last entry, so with 4 entries it selects entry
                // 3; otherwise it selects i - 1.
                childScreenplayList[i - 1 < 0 ? childScreenplayListCount - 1 : (i - 1) % childScreenplayListCount].select();
                i = childScreenplayListCount;
            }
        }
    }

    public void showNavButtons() {
        List<ScreenplayEntity> childScreenplayList = new List<ScreenplayEntity>();

        ScreenplayEntity screeplay = null;
        foreach (Transform child in this.transform) {
            screeplay = child.GetComponent<ScreenplayEntity>();
            if (screeplay != null) {
                childScreenplayList.Add(screeplay);
            }
        }

        int childScreenplayListCount = childScreenplayList.Count;
        // Both buttons share one rule, so they are always shown or hidden together.
        this.navScrButtonUp.gameObject.SetActive(childScreenplayListCount > scenarioCountToShowNavButtons ? true : false);
        this.navScrButtonDown.gameObject.SetActive(childScreenplayListCount > scenarioCountToShowNavButtons ? true : false);
    }

    public bool isScenarioDirectoryValid(DirectoryInfo directoryInfo) {
        if (directoryInfo == null) {
            return false;
        }

        // A folder counts as valid when it holds at least one file of any name; which files exist
        // is not checked here.
        FileInfo[] filesInfo = SystemUtil.getAllFilesNameFromPath(directoryInfo.FullName);
        if (filesInfo == null || filesInfo.Length <= 0) {
            return false;
        }

        return true;
    }
}
