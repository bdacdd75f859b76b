/*
 * A stone's level, total exp and abilities keyed by ABIL_TYPE.
 */
using System.Collections.Generic;

public interface IStoneCommonData
{
    short Level { get; }
    long TotalExp { get; }
    IDictionary<ABIL_TYPE, float> ContAbil { get; }
}
