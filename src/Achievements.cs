using UnityEngine;

/// <summary>
/// The achievements page of the options: a row for each achievement of the game, its name and
/// description, dimmed while it is still locked.
/// </summary>
public class Achievements : MonoBehaviour {

    public UILabel title;
    public UIGrid grid;
    public UILabel entryPrefab;

    void Start() {
        if (title != null) {
            title.text = LocalizeManager.Instance.strFor(LocalizedStrCode.Achievements_Title);
        }

        if (entryPrefab == null) {
            return;
        }

        TallenorStatAndAchievementManager manager = MonoSingleton<TallenorStatAndAchievementManager>.Instance;
        TallenorAchievement[] achievements = manager.listAchievements();
        for (int i = 0; achievements != null && i < achievements.Length; i++) {
            UILabel entry = (UILabel)Instantiate(entryPrefab);
            entry.transform.parent = grid != null ? grid.transform : transform;
            // Without a name, the achievement shows its API name, as its popup does.
            entry.text = string.IsNullOrEmpty(achievements[i].name) ? achievements[i].apiName : achievements[i].name;
            if (!string.IsNullOrEmpty(achievements[i].description)) {
                entry.text += "\n" + achievements[i].description;
            }
            entry.alpha = manager.isAchievementUnlocked(achievements[i].apiName) ? 1.0f : 0.5f;
        }

        if (grid != null) {
            grid.repositionNow = true;
        }
    }

    public void onClose() {
        MonoSingleton<GameController>.Instance.closeCurrentScene();
    }
}
