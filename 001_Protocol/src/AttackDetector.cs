using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// Finds the transforms of the colliders on the param's layers whose position lies in its shape.
public static class AttackDetector
{
    public static void Detection(DetectionParamBase param, ref List<Transform> result)
    {
        if (param == null) return;
        var origin = param.Origin;
        var found = Physics.OverlapSphere(origin, param.Reach, param.layerMask)
            .Select(c => c.transform)
            .Distinct()
            .Where(t => { var offset = t.position - origin; offset.y = 0; return param.Contains(offset); })
            .ToList();
        if (found.Count == 0) return;
        result = result ?? new List<Transform>();
        result.AddRange(found);
    }
}
