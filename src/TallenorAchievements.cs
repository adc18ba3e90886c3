/*
 * Concrete achievements, each setting its apiName and then a rule, either in testAchievement or in
 * fields read by an intermediate base class. Most overrides run
 * TallenorAchievement.testAchievement first to require a human current player;
 * AchievementsCollectionAchievement and BetaTesterGratitudeAchievement skip that gate. Subclasses
 * of RegionsToConquerAchievement, TheaterListToConquerAchievement and WorldToConquerAchievement
 * mostly just fill in fields such as regionIdsToConquer, requiredPlayerNationId,
 * theaterNamesToConquer or leaderNationAlias.
 */
using System.Linq;
using System.Text;


public class AchievementsCollectionAchievement : TallenorAchievement
{
    public string[] achievementsApiNamesToAchieve;

    public AchievementsCollectionAchievement()
    {
        type = AchievementType.AchievementsCollection;
    }

    public override string log()
    {
        StringBuilder log = new StringBuilder();

        log.AppendLine(base.log());
        // Reports only how many achievements are required, not their names.
        log.AppendFormat("\tAchievementsCollectionAchievement, Count={0}: ", achievementsApiNamesToAchieve.Length);

        return log.ToString();
    }

    public override bool testAchievement(ScenarioController sController)
    {
        bool allAchieved = achievementsAllAchieved(sController);
        if (!allAchieved)
            return false;

        return true;
    }

    /// <summary>
    /// Passes only when every listed apiName is already unlocked in
    /// TallenorStatAndAchievementManager; a null or empty list counts as not achieved. This check
    /// does not run the base human-player gate.
    /// </summary>
    public bool achievementsAllAchieved(ScenarioController sController)
    {
        if ((achievementsApiNamesToAchieve == null) || (achievementsApiNamesToAchieve.Length == 0))
            return false;

        foreach (string apiName in achievementsApiNamesToAchieve)
        {
            bool isUnlocked = TallenorStatAndAchievementManager.Instance.isAchievementUnlocked(apiName);
            if (!isUnlocked)
                return false;
        }

        return true;
    }
}

public class AllNationsWorldDominationAchievement : AchievementsCollectionAchievement
{
    public AllNationsWorldDominationAchievement()
    {
        apiName = "ACH_ALL_NATIONS_WORLD_DOMINATION";
        // Unlocks once all six listed achievements are unlocked, using the inherited collection
        // test.
        achievementsApiNamesToAchieve = new string[]{ "ACH_ENGLISH_WORLD_DOMINATION",
            "ACH_FRENCH_WORLD_DOMINATION",
            "ACH_GERMAN_WORLD_DOMINATION",
            "ACH_US_WORLD_DOMINATION",
            "ACH_JAPANESE_WORLD_DOMINATION",
            "ACH_RUSSIAN_WORLD_DOMINATION" };
    }
}

public class BerlinBlockadeAchievement : TallenorAchievement
{
    /// <summary>
    /// Compared with each subversion's destination after a cast to RegionId.
    /// </summary>
    protected uint regionSubverted = 51u;

    public BerlinBlockadeAchievement()
    {
        apiName = "ACH_BERLIN_BLOCKADE";
        type = AchievementType.OrdersStatistics;
    }

    public override bool testAchievement(ScenarioController sController)
    {
        if (!base.testAchievement(sController))
            return false;

        // Looks only at subversion orders placed by the current player in the current turn.
        OrderResult[] orderResults = MonoSingleton<StatisticsManager>.Instance.ordersForType(sController.turnCount, sController.players.current.id, OrderType.Subversion);

        foreach (OrderResult orderResult in orderResults)
        {
            SubversionOrderResult subversionOrderResult = orderResult as SubversionOrderResult;

            if (subversionOrderResult == null)
                continue;

            // Requires a successful subversion whose destination equals regionSubverted; results
            // that are not SubversionOrderResult are skipped by the null check above.
            if (subversionOrderResult.succeed == true
                && subversionOrderResult.destinationRegion == (RegionId)regionSubverted)
            {

                return true;
            }
        }
        return false;
    }

    public override string log()
    {
        return base.log();
    }
}

public class BetaTesterGratitudeAchievement : TallenorAchievement
{

    protected int pNumberOfCombatsLimit;

    public BetaTesterGratitudeAchievement()
    {
        // Chooses the Google Play identifier or the default one from the preference flag, in the
        // same way as CopaDelMondoAchievement.
        if (PreferencesManager.enableGooglePlay)
        {
            this.apiName = "GOOGLE_PLAY_ACHIEVEMENT_ID_BETATESTER_GRATITUDE";
        }
        else
        {
            this.apiName = "ACH_BETATESTER_GRATITUDE";
        }
        type = AchievementType.UserProfileStatistics;
    }

    public override bool testAchievement(ScenarioController sController)
    {

        // Always passes, with no player or nation checks.
        return true;
    }
}

public class BlackPresidentAchievement : RegionsToConquerAchievement
{
    public BlackPresidentAchievement()
    {
        apiName = "ACH_BLACK_PRESIDENT";
        regionIdsToConquer = new uint[] { 67u }; // Paris
        requiredPlayerNationId = 3; // United-States
    }
}

public class BlitzkriegAchievement : RegionsToConquerAchievement
{
    public uint conquerBeforeTurnNumber;

    public BlitzkriegAchievement()
    {
        apiName = "ACH_BLITZKRIEG";
        regionIdsToConquer = new uint[] { 36u }; //CONSTANTINOPLE
        requiredPlayerNationId = 1;
        // With a value of 1, testAchievement rejects any turnCount above 1 before the base or
        // region checks run; for example, turn 2 fails at once.
        conquerBeforeTurnNumber = 1u;
    }

    public override bool testAchievement(ScenarioController sController)
    {
        if (sController.turnCount > conquerBeforeTurnNumber)
            return false;

        if (!base.testAchievement(sController))
            return false;

        return true;
    }
}

public class BushOnFireAchievement : RegionsToConquerAchievement
{
    public BushOnFireAchievement()
    {
        apiName = "ACH_BUSH_ON_FIRE";
        regionIdsToConquer = new uint[] { 78u, 21u, 8u, 80u, 104u };
        requiredPlayerNationId = 3; // United States
    }
}

public class CalifateAchievement : RegionsToConquerAchievement
{
    public CalifateAchievement()
    {
        apiName = "ACH_CALIFATE";
        regionIdsToConquer = new uint[] { 78u, 79u, 80u, 83u, 91u, 117u, 118u, 119u, 121u,
    120u, 122u, 124u, 116u }; //IRAN/IRAQ/ISRAEL/CHAD/NIGERIA/EGYPT/ALGERIA/LIBYA/MALI/MOROCCO/MAURITANIA/LEBANON/KUWAIT  
    }
}

public class CarMonopolyAchievement : RegionsToConquerAchievement
{
    public CarMonopolyAchievement()
    {
        apiName = "ACH_CAR_MONOPOLY";
        regionIdsToConquer = new uint[] { 51u, 52u };
        requiredPlayerNationId = 4; // Japan
    }
}

public class CoffeeProducerAchievement : RegionsToConquerAchievement
{
    public CoffeeProducerAchievement()
    {
        apiName = "ACH_COFFEE_PRODUCER";
        regionIdsToConquer = new uint[] { 20u, 26u, 61u }; // Columbia/Paraguay/Dominican
    }
}

public class CommandCenterAchievement:TallenorAchievement
{
    public CommandCenterAchievement()
    {
        apiName = "ACH_COMMAND_CENTER";
        type = AchievementType.NationStatistics;
    }

    public override string log()
    {
        StringBuilder log = new StringBuilder();

        log.AppendLine(base.log());
        log.Append("CombatCenterAchievement : ");
        

        return log.ToString();
    }

    public override bool testAchievement(ScenarioController sController)
    {
        if (!base.testAchievement(sController))
            return false;

        // Passes only when the current player has no army orders left.
        uint platoonOrderCountLeft = sController.players.current.orderCountLeft(UnitType.Army);

        if (platoonOrderCountLeft == 0u)
        {
            return true;
        }

        return false;
    }
}

public class ConquistadorAchievement : TheaterListToConquerAchievement
{
    public ConquistadorAchievement()
    {
        apiName = "ACH_CONQUISTADOR";
        theaterNamesToConquer = new string[] { "South_America" };
    }
}

public class CopaDelMondoAchievement : RegionsToConquerAchievement
{
    public CopaDelMondoAchievement()
    {
        if (PreferencesManager.enableGooglePlay)
        {
            this.apiName = "GOOGLE_PLAY_ACHIEVEMENT_ID_COPA_DEL_MUNDO";
        }
        else
        {
            this.apiName = "ACH_COPA_DEL_MUNDO";
        }

        regionIdsToConquer = new uint[] { 28u, 30u, 26u, 47u, 48u, 49u, 50u, 51u, 52u, 53u, 38u, 39u };
    }
}

public class CresusAchievement : TallenorAchievement
{
    /// <summary>
    /// The nation's treasury must be at least this amount, so an equal value also passes.
    /// </summary>
    protected uint tresuryAmountToCollect = 1000000000u;

    public CresusAchievement()
    {
        apiName = "ACH_CRESUS";
        type = AchievementType.NationStatistics;
    }

    public override bool testAchievement(ScenarioController sController)
    {
        if (!base.testAchievement(sController))
            return false;

        NationId nationId = sController.players.current.nationId;

        // Returns false before converting an unset or invalid nation id.
        if ((nationId == null) || (!nationId.valid()))
            return false;

        return nationId.toNation().treasury >= tresuryAmountToCollect;
    }

    public override string log()
    {
        string tallenorLog = base.log();

        return tallenorLog + string.Format("\t tresuryAmountToCollect: {0}", tresuryAmountToCollect);
    }
}

public class EmpireSunNeverSetsAchievement : TallenorAchievement
{
    public EmpireSunNeverSetsAchievement()
    {
        apiName = "ACH_EMPIRE_SUN_NEVER_SETS";
        type = AchievementType.RegionStatistics;
    }

    public override bool testAchievement(ScenarioController sController)
    {
        if (!base.testAchievement(sController))
            return false;

      string[] conquerableTheaters =  sController.regions.listConquerableTheaters();
        string[] playerTheaters =  sController.regions.theatersForNation(sController.players.current.nationId, RegionType.Ground);

        // Compares counts only: a player with ground regions in as many theaters as
        // listConquerableTheaters returns passes, for example 6 of 6.
        return playerTheaters.Length >= conquerableTheaters.Length;
    }
}

public class EnglishWorldDominationAchievement : WorldToConquerAchievement
{
    public EnglishWorldDominationAchievement()
    {
        apiName = "ACH_ENGLISH_WORLD_DOMINATION";
        leaderNationAlias = "En";
    }
}

public class FinallyIndependentAchievement : RegionsToConquerAchievement
{
    public FinallyIndependentAchievement()
    {
        apiName = "ACH_FINALLY_INDEPENDENT";
        regionIdsToConquer = new uint[] { 17u }; // Congo
        exclusiveConquests = true;
    }

  
}
