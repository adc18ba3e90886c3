using UnityEngine;
using System.IO;

/// <summary>
/// The save window: the running game is saved under the name typed in its field. An empty name is
/// refused with an alert; the name of an existing save asks first whether to overwrite it.
/// </summary>
public class SaveGame : MonoBehaviour {

    public UILabel title;
    public UIInput saveName;

    void Start() {
        if (title != null) {
            title.text = LocalizeManager.Instance.strFor(LocalizedStrCode.SaveGame_Title);
        }

        if (saveName != null) {
            saveName.defaultText = LocalizeManager.Instance.strFor(LocalizedStrCode.SaveGame_NewSave);
            saveName.isSelected = true;
        }
    }

    /// <summary>
    /// The Save button, or Return in the name's field.
    /// </summary>
    public void onSave() {
        string name = saveName == null ? string.Empty : saveName.value.Trim();

        if (name.Length == 0) {
            AlertManager.Instance.alertSaveNameNeeded(null);
            return;
        }

        DirectoryInfo[] saves = SystemUtil.getAllDirNameFromPath(PreferencesManager.pathToUserSaveDir);
        if (saves != null && System.Array.Exists(saves, save => save.Name == name)) {
            // OK overwrites it; Cancel keeps the window open for another name.
            AlertManager.Instance.alertOverwriteSavedGame(save, null);
            return;
        }

        save();
    }

    protected void save() {
        MonoSingleton<GameController>.Instance.save(saveName.value.Trim());
        onClose();
    }

    public void onClose() {
        MonoSingleton<GameController>.Instance.closeCurrentScene();
    }
}
