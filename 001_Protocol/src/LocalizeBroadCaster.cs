/*
 * When OnLocalize arrives, resends it down the injected name and damage panel roots and the scene
 * and project UIViews hierarchies. Each root that is null is skipped.
 */
using UnityEngine;
using Zenject;

public class LocalizeBroadCaster : MonoBehaviour
{
    [Inject]
    private NamePanelUiRootComponent _namePanelRoot;
    [Inject]
    private DamagePanelUiRootComponent _damagePanelRoot;

    private GameObject _mainGameViews;
    private GameObject _globalViews;

    // ReSharper disable once InconsistentNaming
    private void OnLocalize()
    {
        if (null != _namePanelRoot)
            BroadcastMessage(_namePanelRoot.gameObject);

        if (null != _damagePanelRoot)
            BroadcastMessage(_damagePanelRoot.gameObject);

        // The lookup result is cached. While it is still missing, the search is retried on each
        // call.
        if (null == _mainGameViews)
            _mainGameViews = GameObject.Find("/UIViews");

        BroadcastMessage(_mainGameViews);

        if (null == _globalViews)
        {
            // Transform.Find matches a direct child of the project context by name.
            var globalViewsTr = ProjectContext.Instance.transform.Find("UIViews");
            if (globalViewsTr != null)
                _globalViews = globalViewsTr.gameObject;
        }

        BroadcastMessage(_globalViews);
    }

    private static void BroadcastMessage(GameObject go)
    {
        if (null == go)
            return;

        // DontRequireReceiver stops Unity from reporting an error when no component handles the
        // message.
        go.BroadcastMessage("OnLocalize", SendMessageOptions.DontRequireReceiver);
    }
}
