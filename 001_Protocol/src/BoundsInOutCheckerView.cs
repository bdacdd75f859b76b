using UnityEngine;

// The map bounds checker; CheckCollderInfo names the collider to test touches against and the one to click.
public class BoundsInOutCheckerView
{
    public class CheckCollderInfo
    {
        public Collider2D CheckCollider;
        public Collider2D ClickCollider;
    }
}
