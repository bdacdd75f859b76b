/*
 * Passes Unity's OnLocalize message to a single stored callback; with none set, the message is
 * ignored.
 */
using System;
using UnityEngine;

public class LocalizeActionLinker : MonoBehaviour
{
    private Action _localizeAction;

    /// <summary>
    /// Replaces any earlier action. Passing null turns forwarding off.
    /// </summary>
    public void SetLocalizeAction(Action action)
    {
        _localizeAction = action;
    }

    // ReSharper disable once InconsistentNaming
    private void OnLocalize()
    {
        if (_localizeAction == null)
            return;

        _localizeAction();
    }
}
