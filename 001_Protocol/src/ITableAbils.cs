/*
 * Abilities as a dictionary keyed by ABIL_TYPE, plus an OnCompleteAbils call.
 */
using System.Collections.Generic;

public interface ITableAbils
{
    IDictionary<ABIL_TYPE, float> Abils { get; }
    void OnCompleteAbils();
}
