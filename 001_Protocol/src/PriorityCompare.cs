/*
 * Orders candidate target transforms for an attacker so that sorting puts the best target first.
 * The unit whose Quid equals PriorityQuid comes first, then units facing AttackerPos, then nearer
 * units. Null transforms and transforms without an ActorIdentifier sort to the end. Callers set
 * AttackerPos and PriorityQuid before sorting.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 어택 대상 정렬용 클래스
/// </summary>
public class PriorityCompare : IComparer<Transform>
{
    public Vector3 AttackerPos = Vector3.zero;
    public long PriorityQuid = 0;

    public int Compare(Transform lhs, Transform rhs)
    {
        if (lhs == null && rhs != null)
        {
            return 1;
        }

        if (lhs != null && rhs == null)
        {
            return -1;
        }

        if (lhs == null && rhs == null)
        {
            return 0;
        }

        ActorIdentifier lID = lhs.gameObject.GetComponent<ActorIdentifier>();
        ActorIdentifier rID = rhs.gameObject.GetComponent<ActorIdentifier>();

        if (lID == null && rID != null)
        {
            return 1;
        }

        if (lID != null && rID == null)
        {
            return -1;
        }

        if (lID == null && rID == null)
        {
            return 0;
        }

        var lUnit = lID.Resolve<IUnit>();
        var rUnit = rID.Resolve<IUnit>();

        // 우선순위가 더 높은 대상
        if (lUnit.Quid == PriorityQuid && rUnit.Quid != PriorityQuid)
        {
            return -1;
        }
        else if (lUnit.Quid != PriorityQuid && rUnit.Quid == PriorityQuid)
        {
            return 1;
        }

        // 어태커를 바라보고 있는 대상을 우선시한다.
        Vector3 lhsDirection = lhs.transform.position - AttackerPos;
        // Height is dropped so facing is judged on the ground plane.
        lhsDirection.y = 0f;
        lhsDirection.Normalize();

        Vector3 rhsDirection = rhs.transform.position - AttackerPos;
        rhsDirection.y = 0f;
        rhsDirection.Normalize();

        Vector3 lhsForward = lhs.transform.forward;
        Vector3 rhsForward = rhs.transform.forward;

        // A positive dot means the target's forward points back toward the attacker: with the
        // attacker at the origin and a target at (0,0,5) facing (0,0,-1), direction is (0,0,1) and
        // the dot is 1.
        float lhsDot = Vector3.Dot(-lhsDirection, lhsForward);
        float rhsDot = Vector3.Dot(-rhsDirection, rhsForward);

        // 하나가 바라보고 있으면 바라보고 있는 대상을 우선시
        if (lhsDot > 0 && rhsDot < 0)
        {
            return -1;
        }
        else if (lhsDot < 0 && rhsDot > 0)
        {
            return 1;
        }

        // 거리 검사를 한다.
        float lhsDist = Vector3.Distance(AttackerPos, lhs.transform.position);
        // When either dot is exactly 0, or both dots share a sign, the facing rule gives no order
        // and distance decides.
        float rhsDist = Vector3.Distance(AttackerPos, rhs.transform.position);

        if (lhsDist < rhsDist)
        {
            return -1;
        }
        else if (lhsDist > rhsDist)
        {
            return 1;
        }

        return 0;
    }
}
