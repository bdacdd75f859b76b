/*
 * Reports whether a click on an outer collider landed inside the screen-space bounds of a chosen
 * inner collider. Checking runs only while OutCollider is enabled: a StartCheckCollider overload
 * enables it and EndCheckCollider disables it. On each click, the check collider's bounds are
 * projected through UICamera and tested against the current touch position. The result is
 * published, and a hit is also forwarded to the click collider.
 */
using System;
using UnityEngine;
using DG.Tweening;
using Protocol;
using UniRx;

public class BoundsInOutCheckerMono : MonoBehaviour
{
    public Collider2D OutCollider;

    [Tooltip("Check 할려고 하는 Collider")] public Collider2D InCollider;

    Collider2D _checkCollider;
    Collider2D _clickCollider;

    readonly ReactiveCommand<bool> _isInCheckCollider = new ReactiveCommand<bool>();

    public IObservable<bool> IsInCheckCollider()
    {
        return _isInCheckCollider;
    }

    /// <summary>
    /// Throws at startup if OutCollider is not assigned, because the click subscription below needs
    /// it.
    /// </summary>
    void Awake()
    {
        if (OutCollider == null)
            throw new UnassignedReferenceException("OutCollider");

        // _checkCollider must be set by a StartCheckCollider overload before the first click
        // reaches this point.
        OutCollider.OnClickAsObservable()
            .Select(_ => _checkCollider.bounds.ToScreenSpace(UICamera.mainCamera))
            .Select(r => r.Contains(UICamera.currentTouch.pos))
            .Do(ClickCollider)
            .SubscribeToCommand(_isInCheckCollider)
            .AddTo(gameObject);
    }

    void ClickCollider(bool isBounds)
    {
        if (!isBounds)
            return;

        // Falls back to the check collider when no separate click collider was supplied.
        var clickCollider = _clickCollider != null ? _clickCollider : _checkCollider;
        if(clickCollider != null)
        {
            // OnChange runs only when OnClick returns false.
            if (!clickCollider.OnClick())
            {
                clickCollider.OnChange();
            }
        }        
    }

    public void StartCheckCollider()
    {
        if(InCollider == null)
            throw new UnassignedReferenceException("InCollider");
        
        StartCheckCollider(InCollider);
    }

    public void StartCheckCollider(Collider2D checkCollider)
    {
        // A null argument is ignored, and the previous colliders and OutCollider state are kept.
        if(checkCollider == null)
            return;

        _checkCollider = checkCollider;
        _clickCollider = checkCollider;

        OutCollider.enabled = true;
    }

    /// <summary>
    /// Lets the collider that is tested differ from the collider that receives the forwarded click.
    /// </summary>
    public void StartCheckCollider(BoundsInOutCheckerView.CheckCollderInfo checkCollderInfo)
    {
        if (checkCollderInfo == null)
            return;

        _checkCollider = checkCollderInfo.CheckCollider;
        _clickCollider = checkCollderInfo.ClickCollider;
        OutCollider.enabled = true;
    }

    public void EndCheckCollider()
    {
        OutCollider.enabled = false;
    }

}
