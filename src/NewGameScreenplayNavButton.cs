/// <summary>
/// Scenario list navigation button holding a single isDown flag per instance.
/// </summary>
public class NewGameScreenplayNavButton : UnityEngine.MonoBehaviour {

    public bool isDown = false;
}
