/*
 * Holds a game unit's stats, identity, location and display data in one mutable object. The combat
 * values (life points, moral, attack, defense and move range) have protected setters and change
 * through add and remove methods that clamp at zero and uint.MaxValue instead of wrapping. The
 * unit stores only its region; its nation is looked up through that region on each read, and
 * resetMoral, called by nationChanged, takes the moral for the unit's type from that nation.
 * toDictionary and fromDictionary share one set of string keys, and toDictionary leaves out most
 * fields that still hold their constructor defaults.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Unit {

    /// <summary>
    /// Moral starts at 3, the value toDictionary treats as default and leaves out; the numeric
    /// stats start at 0, which it also leaves out.
    /// </summary>
    public Unit() {
        this.regionId = new RegionId( TallenorId.noID );
        this.id = new UnitId( TallenorId.noID );
        // The evade region starts equal to the region, so both hold the no-ID value.
        evadeRegionId = this.regionId;
        this.type = UnitType.None;
        this.moveRange = 0;
        this.lifePoints = 0;
        this.moral = 3;
        this.attack = 0;
        this.defense = 0;
        this.attackModifier = 0.0f;
        this.defenseModifier = 0.0f;
        this.color = Color.white;
        this.graphic = Color.white;
        this.tag = String.Empty;
        this.name = String.Empty;
        this.alias = String.Empty;
        this.shortName = String.Empty;
        this.description = String.Empty;
        this.generated = false;
        this.soundPath = String.Empty;
        this.authorizedLandType = RegionLandType.Undefined;
    }

    /// <summary>
    /// Unlike the parameterless constructor, moral starts at 0 here, so toDictionary writes it
    /// because it differs from 3; position keeps Vector3's default of zero.
    /// </summary>
    public Unit( UnitId id, uint lifePoints, NationId nationId ) {
        this.id = id;
        this.regionId = new RegionId( TallenorId.noID );
        evadeRegionId = this.regionId;
        this.type = UnitType.None;
        this.moveRange = 0;
        this.lifePoints = lifePoints;
        this.moral = 0;
        this.attack = 0;
        this.defense = 0;
        this.attackModifier = 0.0f;
        this.defenseModifier = 0.0f;
        this.color = Color.white;
        this.graphic = Color.white;
        this.tag = String.Empty;
        this.name = String.Empty;
        this.alias = String.Empty;
        this.shortName = String.Empty;
        this.description = String.Empty;
        this.generated = false;
        this.soundPath = String.Empty;
        this.authorizedLandType = RegionLandType.Undefined;
    }

    /// <summary>
    /// transportedUnits is not assigned, so it stays null on the copy.
    /// </summary>
    public Unit( Unit unit ) {
        this.id = unit.id;
        this.regionId = unit.regionId;
        // The copy's evade region is set to the copied region, not to the source's evadeRegionId.
        evadeRegionId = this.regionId;
        this.type = unit.type;
        this.moveRange = unit.moveRange;
        this.lifePoints = unit.lifePoints;
        this.moral = unit.moral;
        this.attack = unit.attack;
        this.defense = unit.defense;
        this.attackModifier = unit.attackModifier;
        this.defenseModifier = unit.defenseModifier;
        this.position = unit.position;
        this.color = unit.color;
        this.graphic = unit.graphic;
        this.tag = unit.tag;
        this.name = unit.name;
        this.alias = unit.alias;
        this.shortName = unit.shortName;
        this.description = unit.description;
        this.generated = unit.generated;
        this.soundPath = unit.soundPath;
        this.authorizedLandType = unit.authorizedLandType;
    }

    public UnitType type {
        get;
        set;
    }

    /// <summary>
    /// Because of the protected setters, outside code changes moral, move range, attack, defense
    /// and life points only through the add, remove and set methods below.
    /// </summary>
    public uint moral {
        get;
        protected set;
    }

    public uint moveRange {
        get;
        protected set;
    }

    public uint attack {
        get;
        protected set;
    }

    public uint defense {
        get;
        protected set;
    }

    public UnitId id {
        get;
        set;
    }

    public RegionId regionId {
        get;
        set;
    }

    public RegionId evadeRegionId {
        get;
        set;
    }

    /// <summary>
    /// Derived on every read instead of stored. A unit in a valid region belongs to that region's
    /// nation, and any other unit gets a no-ID nation, so changing regionId also changes the
    /// nation.
    /// </summary>
    public NationId nationId {
        get {
            if ( regionId.valid() ) {
                return regionId.toRegion().nationId;
            }
            return new NationId( TallenorId.noID );
        }
    }

    /// <summary>
    /// Null until assigned; no constructor and neither dictionary method touches it.
    /// </summary>
    public UnitId[] transportedUnits;

    public uint lifePoints {
        get;
        protected set;
    }

    public float attackModifier {
        get;
        set;
    }

    public float defenseModifier {
        get;
        set;
    }

    public Vector3 position {
        get;
        set;
    }

    public Color color {
        get;
        set;
    }

    public Color graphic {
        get;
        set;
    }

    public String tag {
        get;
        set;
    }

    public String name {
        get;
        set;
    }

    public String alias {
        get;
        set;
    }

    public String shortName {
        get;
        set;
    }

    public String description {
        get;
        set;
    }

    public bool generated {
        get;
        set;
    }

    public String soundPath {
        get;
        set;
    }

    public RegionLandType authorizedLandType {
        get;
        set;
    }

    /// <summary>
    /// Subclasses can override this; the base class returns lifePoints as the count.
    /// </summary>
    public virtual uint unitCount() {
        return lifePoints;
    }

    /// <summary>
    /// Moral is re-derived from the unit's current nation.
    /// </summary>
    public virtual void nationChanged() {
        resetMoral();
    }

    /// <summary>
    /// Unsigned addition wraps in the default unchecked context, so a sum below the starting value
    /// means overflow, and the stat is then clamped to uint.MaxValue. Example: 4294967290 + 10
    /// wraps to 4, which is below 4294967290, so the result is 4294967295. addMoveRange, addMoral,
    /// addAttack and addDefense use the same test.
    /// </summary>
    public void addLifePoints( uint lifePoints ) {
        if ( this.lifePoints + lifePoints < this.lifePoints ) {
            this.lifePoints = uint.MaxValue;
        }
        else {
            this.lifePoints += lifePoints;
        }
    }

    /// <summary>
    /// Subtracting more than the current value wraps to a larger number, which the comparison
    /// catches and clamps to 0. Example: 5 - 7 wraps to 4294967294, which is greater than 5, so the
    /// result is 0, while 7 - 5 gives 2. The other remove methods follow the same rule.
    /// </summary>
    public void removeLifePoints( uint lifePoints ) {
        if ( this.lifePoints - lifePoints > this.lifePoints ) {
            this.lifePoints = 0;
        }
        else {
            this.lifePoints -= lifePoints;
        }
    }

    public void setLifePoints( uint lifePoints ) {
        this.lifePoints = lifePoints;
    }

    public void addMoveRange( uint moveRange ) {
        if ( this.moveRange + moveRange < this.moveRange ) {
            this.moveRange = uint.MaxValue;
        }
        else {
            this.moveRange += moveRange;
        }
    }

    public void removeMoveRange( uint moveRange ) {
        if ( this.moveRange - moveRange > this.moveRange ) {
            this.moveRange = 0;
        }
        else {
            this.moveRange -= moveRange;
        }
    }

    public void addMoral( uint moral ) {
        if ( this.moral + moral < this.moral ) {
            this.moral = uint.MaxValue;
        }
        else {
            this.moral += moral;
        }
    }

    public void removeMoral( uint moral ) {
        if ( this.moral - moral > this.moral ) {
            this.moral = 0;
        }
        else {
            this.moral -= moral;
        }
    }

    public void setMoral( uint moral ) {
        this.moral = moral;
    }

    /// <summary>
    /// If the region yields no valid nation, moral keeps its value; otherwise it becomes the
    /// nation's moral for this unit's type, cast to uint.
    /// </summary>
    public void resetMoral() {
        if ( nationId.valid() ) {
            moral = (uint) nationId.toNation().propertiesForUnitType( type ).moral;
        }
    }

    public void addAttack( uint attack ) {
        if ( this.attack + attack < this.attack ) {
            this.attack = uint.MaxValue;
        }
        else {
            this.attack += attack;
        }
    }

    public void removeAttack( uint attack ) {
        if ( this.attack - attack > this.attack ) {
            this.attack = 0;
        }
        else {
            this.attack -= attack;
        }
    }

    public void setAttack( uint attack ) {
        this.attack = attack;
    }

    public void addDefense( uint defense ) {
        if ( this.defense + defense < this.defense ) {
            this.defense = uint.MaxValue;
        }
        else {
            this.defense += defense;
        }
    }

    public void removeDefense( uint defense ) {
        if ( this.defense - defense > this.defense ) {
            this.defense = 0;
        }
        else {
            this.defense -= defense;
        }
    }

    public void setDefense( uint defense ) {
        this.defense = defense;
    }

    /// <summary>
    /// id, regionId, type and authorizedLandType are written every time, and the remaining keys are
    /// written only when their values differ from the parameterless constructor's defaults.
    /// Position, color and graphic are not written. The keys must stay in step with fromDictionary,
    /// which includes storing generated under "unitGenerated".
    /// </summary>
    public virtual Dictionary<string,object> toDictionary() {
        Dictionary<string,object> dict = new Dictionary<string, object>();
        dict[ "id" ] = id.value;
        dict[ "regionId" ] = regionId.value;
        dict[ "type" ] = LocalTypes.unitType2Int( type );
        dict[ "authorizedLandType" ] = LocalTypes.regionLandType2Int( authorizedLandType );
        if ( generated ) dict[ "unitGenerated" ] = generated;
        if ( lifePoints != 0 ) dict[ "lifePoints" ] = lifePoints;
        if ( moral != 3 ) dict[ "moral" ] = moral;
        if ( defense != 0 ) dict[ "defense" ] = defense;
        if ( attack != 0 ) dict[ "attack" ] = attack;
        if ( moveRange != 0 ) dict[ "moveRange" ] = moveRange;
        if ( attackModifier != 0.0f ) dict[ "attackModifier" ] = attackModifier;
        if ( defenseModifier != 0.0f ) dict[ "defenseModifier" ] = defenseModifier;
        if ( !String.IsNullOrEmpty( tag ) ) dict[ "tag" ] = tag;
        if ( !String.IsNullOrEmpty( name ) ) dict[ "name" ] = name;
        if ( !String.IsNullOrEmpty( alias ) ) dict[ "alias" ] = alias;
        if ( evadeRegionId != new RegionId( TallenorId.noID ) ) dict[ "evadeRegionId" ] = evadeRegionId.value;
        if ( !String.IsNullOrEmpty( soundPath ) ) dict[ "soundPath" ] = soundPath;
        if ( !String.IsNullOrEmpty( shortName ) ) dict[ "shortName" ] = shortName;
        if ( !String.IsNullOrEmpty( description ) ) dict[ "description" ] = description;
        return dict;
    }

    /// <summary>
    /// Reads each field under the key toDictionary uses and passes the field's current value along
    /// with that key. Returns true in every case.
    /// </summary>
    public virtual bool fromDictionary( Dictionary<string,object> parser ) {
        moveRange = ParserUtil.getUInt32FromDict( parser, "moveRange", moveRange );
        moral = ParserUtil.getUInt32FromDict( parser, "moral", moral );
        attack = ParserUtil.getUInt32FromDict( parser, "attack", attack );
        defense = ParserUtil.getUInt32FromDict( parser, "defense", defense );
        regionId = ParserUtil.getRegionIdFromDict( parser, "regionId", regionId );
        // This read must come after the regionId read, because its third argument is the newly
        // loaded regionId rather than the current evadeRegionId.
        evadeRegionId = ParserUtil.getRegionIdFromDict( parser, "evadeRegionId", regionId );
        id = ParserUtil.getUnitIdFromDict( parser, "id", id );
        lifePoints = ParserUtil.getUInt32FromDict( parser, "lifePoints", lifePoints );
        attackModifier = ParserUtil.getFloatFromDict( parser, "attackModifier", attackModifier );
        defenseModifier = ParserUtil.getFloatFromDict( parser, "defenseModifier", defenseModifier );
        tag = ParserUtil.getStringFromDict( parser, "tag", tag );
        name = ParserUtil.getStringFromDict( parser, "name", name );
        alias = ParserUtil.getStringFromDict( parser, "alias", alias );
        shortName = ParserUtil.getStringFromDict( parser, "shortName", shortName );
        description = ParserUtil.getStringFromDict( parser, "description", description );
        soundPath = ParserUtil.getStringFromDict( parser, "soundPath", soundPath );
        generated = ParserUtil.getBooleanFromDict( parser, "unitGenerated", generated );
        // Unlike the other fields, the value passed with this key is Undefined's integer code and
        // not the current authorizedLandType; the integer that is read is turned back into a land
        // type by LocalTypes.int2RegionLandType.
        authorizedLandType = LocalTypes.int2RegionLandType( ParserUtil.getInt32FromDict( parser, "authorizedLandType", LocalTypes.regionLandType2Int( RegionLandType.Undefined ) ) );
        return true;
    }
}
