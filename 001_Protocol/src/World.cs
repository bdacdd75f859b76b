/*
 * Static helpers over Unity's nav mesh and physics. They snap points to the mesh within 5 units,
 * build walk paths from nav mesh corners, build two-point flight paths, and ray-cast onto the
 * ground. Raycast tries the Terrain layer first, then falls back to the y = 0 plane snapped onto
 * the nav mesh.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

// The map's ground: nav mesh samples and paths, straight flight paths and rays onto the terrain.
public static class World
{
    private const float SampleDistance = 5f;

    public static bool SamplePosition(Vector3 position, ref NavMeshHit hit) =>
        NavMesh.SamplePosition(position, out hit, SampleDistance, NavMesh.AllAreas);

    public static bool CalculatePath(Vector3 from, Vector3 to, ref List<Vector3> positions)
    {
        var path = new NavMeshPath();
        // Partial paths are accepted; only a failed call or an invalid status returns false, and
        // positions is then left untouched.
        if (!NavMesh.CalculatePath(from, to, NavMesh.AllAreas, path) || path.status == NavMeshPathStatus.PathInvalid) return false;
        positions.Clear();
        positions.AddRange(path.corners);
        return positions.Count > 0;
    }

    public static bool CalculateFlyPath(Vector3 from, Vector3 to, ref List<Vector3> positions)
    {
        // A flight is a straight line: from (0,0,0) to (10,5,0) gives exactly those two points.
        positions.Clear();
        positions.Add(from);
        positions.Add(to);
        return true;
    }

    // Hits the terrain colliders, or else the ground plane the nav mesh lies on.
    public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, out Vector3 point, out float distance)
    {
        if (Physics.Raycast(origin, direction, out var hit, maxDistance, LayerMask.GetMask("Terrain")))
        {
            point = hit.point;
            distance = hit.distance;
            return true;
        }
        var ray = new Ray(origin, direction);
        // The plane hit must lie within maxDistance and have nav mesh within 5 units; the point
        // returned is the snapped one, while distance stays the distance to the plane.
        if (new Plane(Vector3.up, Vector3.zero).Raycast(ray, out distance) && distance <= maxDistance && SamplePosition(ray.GetPoint(distance), ref _hit))
        {
            point = _hit.position;
            return true;
        }
        point = Vector3.zero;
        return false;
    }

    /// <summary>
    /// Scratch storage for the nav mesh sample in the Raycast fallback.
    /// </summary>
    private static NavMeshHit _hit;
}
