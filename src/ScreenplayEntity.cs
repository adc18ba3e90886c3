/*
 * One selectable entry in the scenario list, with a UILabel for its name and a UIToggle for its
 * selected state. setScenario fills it from a loaded scenario model. select turns the toggle on
 * and, if GameController's current scenario has a different name, points the scenario base
 * directory at this entry's folder and loads it, raising an alert on failure. selected compares
 * the current scenario's name with this entry's.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(UILabel))]
[RequireComponent(typeof(UIToggle))]
public class ScreenplayEntity : MonoBehaviour {

    public delegate void Callback();
    public Callback onSelectInfosDelegate { get; set; }

    public UILabel  frontLabel  = null;

    public string scenarioName { get; protected set; }
    public string tooltip { get; protected set; }

    public void select() {
        UIToggle toggle = this.GetComponent<UIToggle>();
        if (toggle == null) {
            return;
        }

        toggle.value = true;

        // This check runs after the toggle is set, so reselecting the scenario that is already
        // current does not reload its files.
        if (!this.selected()) {
            MonoSingleton<GameController>.Instance.scenario.scenarioBaseDirPath = SystemUtil.combinePath(PreferencesManager.pathToGameMapsDir, this.scenarioName);
            if (!MonoSingleton<GameController>.Instance.scenario.loadBaseScenarioFiles()) {
                // On failure the alert's OK turns the toggle back off, and tooltip keeps its
                // previous text.
                MonoSingleton<AlertManager>.Instance.alertScenarioFailedToLoad(new simpleMsBoxEvent(this.failedToLoadOk));
                return;
            }

            this.tooltip = MonoSingleton<GameController>.Instance.scenario.current.description;
        }
    }

    public void onSelectInfos() {
        if (this.onSelectInfosDelegate != null) {
            this.onSelectInfosDelegate();
        }
    }

    public bool selected() {
        if (MonoSingleton<GameController>.Instance.scenario == null || MonoSingleton<GameController>.Instance.scenario.current == null) {
            return false;
        }

        return MonoSingleton<GameController>.Instance.scenario.current.name.Equals(this.scenarioName);
    }

    private void failedToLoadOk() {
        UIToggle toggle = this.GetComponent<UIToggle>();
        toggle.value = false;
    }

    public void setScenario(ScenarioModel scenario) {

        if (scenario == null) {
            return;
        }

        UILabel label = this.GetComponent<UILabel>();
        if (label == null) {
            return;
        }

        this.scenarioName = scenario.name;
        this.name = scenario.name;
        this.tooltip = scenario.description;
        // The label shows the name uppercased inside [i] and [-] markup: a name of "Alpha" gives
        // "[i]ALPHA[-]".
        label.text = "[i]" + this.name.ToUpper() + "[-]";
    }

    public void changeLabelColor() {
        UILabel label = this.GetComponent<UILabel>();
        if (label == null) {
            return;
        }

        this.frontLabel.text = label.text;

        UIToggle toggle = this.GetComponent<UIToggle>();
        if (toggle == null) {
            return;
        }

        // frontLabel copies the entry's text and is visible only while the toggle is on.
        this.frontLabel.gameObject.SetActive(toggle.value);
    }
}
