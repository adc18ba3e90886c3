/*
 * Shows the war table: one WarTableEntry row per major nation, in the order given by
 * nationSortedByHigherScore. Start fills the labels, then instantiates a row for each nation that
 * is neither null nor minor and parents it to the grid. Only the first of these rows gets the
 * leader flag. The grid is laid out once after every row is added. Fading and the tutorial help
 * work as in the other dialogs.
 */
using UnityEngine;

/// <summary>
/// The war table: one WarTableEntry row per major nation, by higher score first, the leader
/// marked, each with the major nations it is at war with and the year the war began.
/// </summary>
public class GUIWarTable : MonoBehaviour {

    public UILabel              title;
    public UILabel              clickToSeeLabel;
    public UILabel              nationVPLabel;
    public UILabel              atWarWithLabel;
    public UIGrid               grid;
    public WarTableEntry        entryPrefab;

    //--------------------------------------------------//
    // MONOBEHAVIOUR METHODS                            //
    //--------------------------------------------------//

    private void Awake()
    {
        // Starts fully transparent so that fadeIn can bring it up from zero.
        UIPanel panel = gameObject.GetComponent<UIPanel>();

        if(panel != null)
        {
            panel.alpha = 0.0f;
        }

        // <------------------ TUT
        if(GameController.Instance.userProfile != null)
        {
            // The guard is needed because testAutoShowHelpAlert reads the profile's flags without
            // a null check.
            testAutoShowHelpAlert();
        }
        // ------------------ TUT
    }

    private void Start()
    {
        fadeIn();

        if(title != null)
        {
            title.text = LocalizeManager.Instance.strFor(LocalizedStrCode.GUIWarTable_Title);
        }

        if(clickToSeeLabel != null)
        {
            clickToSeeLabel.text = LocalizeManager.Instance.strFor(LocalizedStrCode.GUIWarTable_ClickToSee);
        }

        if(nationVPLabel != null)
        {
            nationVPLabel.text = LocalizeManager.Instance.strFor(LocalizedStrCode.GUIWarTable_NationVP);
        }

        if(atWarWithLabel != null)
        {
            atWarWithLabel.text = LocalizeManager.Instance.strFor(LocalizedStrCode.GUIWarTable_AtWarWith);
        }

        if(GameController.Instance.nations == null || entryPrefab == null)
        {
            // Without nations or a prefab, the labels stay filled but the table has no rows.
            return;
        }

        // The first of the list has the highest score: it leads.
        Nation[] nations = GameController.Instance.nations.nationSortedByHigherScore();
        // Turns true after the first row, so the leader flag goes to one row only.
        bool leadShown = false;

        for(int i = 0; nations != null && i < nations.Length; i++)
        {
            // Minor nations are skipped before the leader is chosen. For example, with the order
            // minor, A, B, nation A is marked as the leader.
            if(nations[i] == null || nations[i].isMinor)
            {
                continue;
            }

            WarTableEntry entry = (WarTableEntry)Instantiate(entryPrefab);
            // The row goes under the grid, or under this object when there is no grid.
            entry.transform.parent = grid != null ? grid.transform : transform;
            // The second argument is true only for the first major nation.
            entry.setNation(nations[i], !leadShown);
            leadShown = true;
        }

        if(grid != null)
        {
            // One layout pass once all the rows are in place.
            grid.repositionNow = true;
        }
    }

    //--------------------------------------------------//
    // CUSTOM METHODS                                   //
    //--------------------------------------------------//

    public void fadeIn()
    {
        TweenAlpha anim = gameObject.GetComponent<TweenAlpha>();

        if(anim != null)
        {
            anim.duration = PreferencesManager.guiAppearFadeInDurationTime;
            anim.PlayForward();
        }
    }

    public void fadeOut()
    {
        // The scene closes once the reverse fade ends.
        TweenAlpha anim = gameObject.GetComponent<TweenAlpha>();

        if(anim != null)
        {
            anim.duration = PreferencesManager.guiAppearFadeOutDurationTime;
            anim.PlayReverse();
            // The scene closes only when the reverse fade ends, and there is no close without a
            // TweenAlpha.
            anim.SetOnFinished(new EventDelegate.Callback(onClose));
        }
    }

    //--------------------------------------------------//
    // EVENTS                                           //
    //--------------------------------------------------//

    public void onClose()
    {
        GameController.Instance.closeCurrentScene();
    }

    public void onShowHelpAlert()
    {
        showHelpAlert();
    }

    // TUT-B : Help
    void testAutoShowHelpAlert()
    {
        // The flag is cleared after the first showing, so the help appears automatically only
        // once.
        if(GameController.Instance.userProfile.showTutorial && GameController.Instance.userProfile.showWarTableHelpAlert)
        {
            showHelpAlert();
            GameController.Instance.userProfile.showWarTableHelpAlert = false;
        }
    }

    protected void showHelpAlert()
    {
        // The alert has INFO type and no cancel delegate, so it offers only OK.
        GameController.Instance.showAlert(LocalizeManager.Instance.strFor(LocalizedStrCode.GUIWarTable_Title).ToUpper(),
                                          LocalizeManager.Instance.strFor(LocalizedStrCode.GUIWarTable_HelpAlert),
                                          MsBoxType.INFO);
    }
}
