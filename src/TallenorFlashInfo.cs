/*
 * Holds one timed event: a turn window from turnBegin up to but not including turnEnd, a season
 * filter, display strings and progress flags, where execute sets executed and endExecute sets
 * done. The setters keep turnBegin, turnEnd and duration consistent. toDictionary and
 * fromDictionary save and restore the timing, the flags and two display strings.
 */
using UnityEngine;
using System.Collections.Generic;

public class TallenorFlashInfo
{
    public int turnBegin
    {
        get;
        protected set;
    }

    public int turnEnd
    {
        get;
        protected set;
    }

    public int duration
    {
        get;
        protected set;
    }

    public bool autoExecute
    {
        get;
        set;
    }

    public bool seasonDependant
    {
        get;
        set;
    }

    public bool shown
    {
        get;
        set;
    }

    public bool executed
    {
        get;
        protected set;
    }

    public bool done
    {
        get;
        protected set;
    }

    public void setPermanent()
    {
        // duration is left unchanged, so a later setTurnBegin or setDuration recomputes turnEnd
        // and ends the permanent state.
        turnEnd = int.MaxValue;
    }

    public bool isPermanent
    {
        get
        {
            return turnEnd == int.MaxValue;
        }
    }

    public void setTurnBeginEnd(int turnBegin, int turnEnd)
    {
        // Negative inputs are made positive before the duration is derived: (-3, 7) gives begin 3,
        // end 7 and duration 4.
        this.turnBegin = Mathf.Abs(turnBegin);
        this.turnEnd = Mathf.Abs(turnEnd);
        duration = this.turnEnd - this.turnBegin;
    }
    public void setTurnBegin(int turnBegin)
    {
        this.turnBegin = Mathf.Abs(turnBegin);
        // Shifts the window but keeps its length: with duration 2, setTurnBegin(5) gives turnEnd
        // 7.
        turnEnd = this.turnBegin + duration;
    }

    public void setDuration(int duration)
    {
        this.duration = Mathf.Abs(duration);
        // Keeps turnBegin and moves the end: with begin 4, setDuration(-3) gives duration 3 and
        // turnEnd 7.
        turnEnd = turnBegin + this.duration;
    }

    /// <summary>
    /// Entries are added in spring, summer, autumn, winter order; passing all false leaves an empty
    /// array, for which hasSeason returns false.
    /// </summary>
    public void setSeasons(bool spring = true, bool summer = true, bool autumn = true, bool winter = true)
    {
        List<SeasonType> sts = new List<SeasonType>();

        if (spring)
        {
            sts.Add(SeasonType.Spring);
        }

        if (summer)
        {
            sts.Add(SeasonType.Summer);
        }

        if (autumn)
        {
            sts.Add(SeasonType.Autumn);
        }

        if (winter)
        {
            sts.Add(SeasonType.Winter);
        }

        seasons = sts.ToArray();
    }

    public SeasonType[] seasons;

    public bool hasSeason(SeasonType season)
    {
        // Relies on seasons being non-null; the constructor fills it through setSeasons.
        for (int i = 0, counti = seasons.Length; i < counti; ++i)
        {
            if (seasons[i] == season)
            {
                return true;
            }
        }
        return false;
    }

    public string title;
    public string description;
    public FlashInfoType type;
	public string prevIcon;
	public string prevIconBg;
	public string background;
    public string foreground;

	public virtual string backgroundFilename()
	{
		return string.Format("Evt_Img_{0}.png",background);
	}
	
    public virtual bool isActive(int turn)
    {
        // The window is half-open: begin 3 and end 4 make the event active on turn 3 only, and a
        // permanent event stays active from turnBegin on.
        return turnEnd > turn && turnBegin <= turn;
    }

    public virtual bool isOld(int turn)
    {
        return executed;
    }

    public virtual bool isNew(int turn)
    {
        // An event counts as new from its first turn until execute runs.
        return turnBegin <= turn && !executed;
    }

    public float chanceOfOccuring;
    public TallenorFlashInfo(int turnExecution)
    {
        type = FlashInfoType.None;

        setSeasons();

		foreground = string.Empty;
        title = string.Empty;
        prevIcon = "Evt_Icon";
		prevIconBg = "Evt_Icon_Background";
        background = string.Empty;
        description = string.Empty;

        // The default window is one turn long: turnExecution 5 gives begin 5 and end 6.
        turnBegin = turnExecution;
        duration = 1;
        turnEnd = turnBegin + duration;
        autoExecute = false;
        seasonDependant = false;
        chanceOfOccuring = 0.0f;

        done = false;
        executed = false;
        shown = false;
    }

    public virtual void execute(ScenarioController sController)
    {
        // A zero turnEnd is reset to one turn after turnBegin before the event is marked executed.
        if (turnEnd == 0)
        {
            setDuration(1);
        }
        executed = true;
    }

    public virtual void endExecute(ScenarioController sController)
    {
        // A zero turnEnd is stamped with the current turn; with a null controller, only done is
        // set.
        if (sController != null && turnEnd == 0)
        {
            turnEnd = sController.turnCount;
        }
        done = true;
    }

    public virtual bool randomDrawing(ScenarioController sController)
    {
        return false;
    }

    public virtual Dictionary<string, object> toDictionary()
    {
        // Only non-default values are written: empty strings, zeros and false flags are left out,
        // and title, description, background, prevIconBg, seasons and done are never written.
        Dictionary<string, object> flashInfoDico = new Dictionary<string, object>();

        if (!string.IsNullOrEmpty(prevIcon))
        {
            flashInfoDico["prevIcon"] = prevIcon;
        }

        if (!string.IsNullOrEmpty(foreground))
        {
            flashInfoDico["foreground"] = foreground;
        }
        if (turnBegin != 0)
        {
            flashInfoDico["turnBegin"] = turnBegin;
        }

        if (turnEnd != 0)
        {
            flashInfoDico["turnEnd"] = turnEnd;
        }

        if (duration != 0)
        {
            flashInfoDico["duration"] = duration;
        }


        if (chanceOfOccuring != 0.0f)
        {
            flashInfoDico["chanceOfOccuring"] = chanceOfOccuring;
        }

        if (type != 0)
        {
            flashInfoDico["type"] = type.ToString();
        }

        if (autoExecute)
        {
            flashInfoDico["autoExecute"] = autoExecute;
        }

        if (shown)
        {
            flashInfoDico["shown"] = shown;
        }

        if (executed)
        {
            flashInfoDico["executed"] = executed;
        }

        if (seasonDependant)
        {
            flashInfoDico["seasonDependant"] = seasonDependant;
        }

        return flashInfoDico;
    }

    public virtual void fromDictionary(Dictionary<string, object> parser)
    {
		// Each missing key keeps the field's current value, so a turnBegin of 0, which
		// toDictionary omits, leaves the constructor's turnExecution in place.
		prevIcon = ParserUtil.getStringFromDict(parser, "prevIcon", prevIcon);
		foreground = ParserUtil.getStringFromDict(parser, "foreground", foreground);

        turnBegin = ParserUtil.getInt32FromDict(parser, "turnBegin", turnBegin);

        turnEnd = ParserUtil.getInt32FromDict(parser, "turnEnd", turnEnd);

        duration = ParserUtil.getInt32FromDict(parser, "duration", duration);

        chanceOfOccuring = ParserUtil.getFloatFromDict(parser, "chanceOfOccuring", chanceOfOccuring);

        executed = ParserUtil.getBooleanFromDict(parser, "executed", executed);

        shown = ParserUtil.getBooleanFromDict(parser, "shown", shown);

        autoExecute = ParserUtil.getBooleanFromDict(parser, "autoExecute", autoExecute);

        seasonDependant = ParserUtil.getBooleanFromDict(parser, "seasonDependant", seasonDependant);

        // type is the exception: a missing key resets it to FlashInfoType.None instead of keeping
        // the current value.
        type = LocalTypes.str2EnumType<FlashInfoType>(ParserUtil.getStringFromDict(parser, "type", FlashInfoType.None.ToString()), FlashInfoType.None);

    }
}
