/*
 * Detail panel for one scenario. setScenario fills the year, season, title and description labels
 * and remembers the intro image name. The image itself loads only when the panel becomes active,
 * because OnEnable clears the texture and starts loadGraphic. Call setScenario before show(true):
 * showing a panel that is already active does not run OnEnable again, so the image is not
 * reloaded.
 */
using System.Collections;
using UnityEngine;

public class ScreenplayInfos : MonoBehaviour {

    public UILabel  yearLabel = null;
    public UILabel  seasonLabel = null;
    public UILabel  titleLabel = null;
    public UILabel  descLabel = null;
    public UITexture mainImage = null;
    
    /// <summary>
    /// Intro image name from the last setScenario; it is empty until a scenario with an image is
    /// set.
    /// </summary>
    private string  pImageToLoad;

    private void Awake() {
        this.pImageToLoad = string.Empty;

        if (this.mainImage != null && this.mainImage.mainTexture != null) {
            this.mainImage.mainTexture.name = string.Empty;
        }
    }

    public void setScenario(ScenarioModel scenario) {
        if (scenario == null) {
            return;
        }

        if (this.yearLabel != null) {
            this.yearLabel.text = string.Format("{0} : {1}", MonoSingleton<LocalizeManager>.Instance.strFor(LocalizedStrCode.GeneralStrings_Year), scenario.year);
        }

        if (this.seasonLabel != null) {
            this.seasonLabel.text = MonoSingleton<LocalizeManager>.Instance.seasonType2LocalizedStr(scenario.season);
        }

        if (this.titleLabel != null) {
            this.titleLabel.text = scenario.name;
        }

        if (this.descLabel != null) {
            this.descLabel.text = string.Format("{0}", TextParserUtil.parse(scenario.description));
        }

        this.pImageToLoad = scenario.introImage;
    }

    private void OnEnable() {
        if (this.mainImage != null) {
            this.mainImage.mainTexture = null;
        }

        if (!string.IsNullOrEmpty(this.pImageToLoad) && MonoSingleton<GameController>.Instance.scenario != null) {
            string path = MonoSingleton<GameController>.Instance.scenario.graphicDataPath(this.pImageToLoad);
            if (!string.IsNullOrEmpty(path)) {
                StartCoroutine(this.loadGraphic(path));
            }
        }
    }

    public void show(bool show = true) {
        this.gameObject.SetActive(show);
    }

    public void onClose() {
        this.show(false);
    }

    IEnumerator loadGraphic(string path) {
        if (this.mainImage == null) {
            yield break;
        }

        WWW loader = new WWW("file://" + path);
        
        float elapsedTime = 0;
        while (!loader.isDone) {
            elapsedTime += Time.deltaTime;
            // Gives up after 10 seconds of frame time summed from Time.deltaTime. A timed-out or
            // failed load logs an error and leaves the texture null.
            if (elapsedTime >= 10f) {
                break;
            }

            yield return null;
        }
        
        if (!loader.isDone || !string.IsNullOrEmpty(loader.error)) {
            Debugger.LogError("Loading failed (" + loader.error + ") for image " + path);
            yield break;
        }

        this.mainImage.mainTexture = loader.texture;
    }
}
