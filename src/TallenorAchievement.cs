/*
 * Base achievement record with a shared eligibility gate. testAchievement passes only for a
 * current human player with a valid id, and, when requiredPlayerNationId is not -1, only when that
 * player's nation matches. Subclasses call this gate first and then add their own condition.
 */
using System;


public class TallenorAchievement
{

    public string apiName;

    public string name;

    public string description;

    public bool achieved;

    public AchievementType type;

    public int requiredPlayerNationId;

    public virtual bool testAchievement(ScenarioController sController)
    {
        if (sController == null)
            return false;
        if (sController.players == null)
            return false;
        if (sController.players.current == null)
            return false;
        if (sController.players.current.id == null)
            return false;
        if (sController.players.current.id == TallenorId.noID)
            return false;
        if (sController.players.current.playerType != PlayerType.Human)
            return false;

        // Hardcoded AI / Human test by nationId
        if (requiredPlayerNationId != -1)
        {
            // isRequiredPlayerNationId returns false for -1, so the -1 check above is what lets
            // achievements without a nation requirement pass.
            bool isRequiredNation = isRequiredPlayerNationId(sController, requiredPlayerNationId);

            if (!isRequiredNation)
                return false;
        }

        return true;
    }

    public virtual string log()
    {
        return String.Format("apiName: {0} - name: \"{1}\";" +
        "\tdescription: \"{2}\";" +
        "\tachieved: {3}",
                             apiName, name, description, achieved);

    }

    public TallenorAchievement()
    {
        apiName = String.Empty;
        name = String.Empty;
        description = String.Empty;
        achieved = false;
        type = AchievementType.None;
        // -1 means any nation is accepted; see testAchievement.
        requiredPlayerNationId = -1;
    }

    public static bool isRequiredPlayerNationId(ScenarioController sController, int requiredPlayerNationId)
    {
        if (sController == null || requiredPlayerNationId == -1)
            return false;

        // Converts the int through uint to NationId before comparing it with the current player's
        // nation.
        NationId otherNationId = (NationId)(uint)requiredPlayerNationId;
        NationId currentPlayerNationId = sController.players.current.nationId;
        return currentPlayerNationId == otherNationId;
    }
}
