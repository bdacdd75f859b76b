/*
 * A UnitBase whose UnitType starts as MONSTER.
 */
using Protocol;

public class Unit_Monster : UnitBase
{
    public Unit_Monster(TableLoader tableLoader = null) : base(tableLoader) { UnitType = UNIT_TYPE.MONSTER; }
}
