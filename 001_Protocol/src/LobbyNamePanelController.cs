/*
 * Creates a name panel from a prefab under the 3D UI root and, while the panel is loaded, updates
 * it on every late update. On load it finds the Widget frame and its labels, fills them from the
 * unit's class name and name, and starts the per-frame subscription. Unload and termination stop
 * that subscription. Each frame the panel is hidden when HIDE_NAME is set or the camera is beyond
 * 26 units; otherwise the widget is scaled by its distance to the camera. Termination also
 * detaches OnAbilChanged from the unit's AbilityChanged event.
 */
using System;
using System.ComponentModel;
using UniRx;
using UnityEngine;

/// <summary>
/// 3dUIルート下に設置された各キャラクター中心の位置にネームパネルを作成する
/// </summary>
public class LobbyNamePanelController : ActorComponent {
    private const string _namePanelPrefab = "UI/HUD/LobbyNamePanel";

    private UILabel _nameLabel;
    private UILabel _subNameLabel;
    private Transform _contentsFrame;
    private IDisposable _lateUpdateDisposable;

    private bool _isHidePanel = false;

    private readonly IUnit _unit;
    private readonly Transform _cameraTransform;
    private readonly NamePanelUiRootComponent _ui3D;
    private readonly DefClassTable.Pc _defClassTablePc;

    protected override Transform Parent { get { return _ui3D.transform; } }

    protected override string HierarchyPath { get { return string.Empty; } }

    protected override string PrefabPath { get { return _namePanelPrefab; } }

    protected override void OnFrameLoaded() {
        _contentsFrame = FrameTransform.Find("Widget");

        FrameTransform.LinkComponent("Widget/Name", ref _nameLabel);
        FrameTransform.LinkComponent("Widget/SubName", ref _subNameLabel);

        SetNameLabel();

        // Any earlier subscription is disposed first, so a reload does not stack a second
        // per-frame update.
        _lateUpdateDisposable.SafeDispose();

        _lateUpdateDisposable = Observable.EveryLateUpdate()
                                          .Subscribe(_ => PanelUpdate());
    }

    protected override void OnFrameUnloaded() {
        _lateUpdateDisposable.SafeDispose();
    }

    protected override void Terminate() {
        if (_lateUpdateDisposable != null) {
            _lateUpdateDisposable.Dispose();
            _lateUpdateDisposable = null;
        }
        if (_unit != null && _unit.Abilities != null) {
            _unit.Abilities.AbilityChanged -= OnAbilChanged;
        }
        base.Terminate();
    }

    private void OnAbilChanged(object sender, AbilityChangedEventArgs e) {
        var type = e.AbilityId;
        switch (type) {
            case ABIL_TYPE.HIDE_NAME:
                var newValue = e.GetNewValue();
                // Any positive value hides the panel; zero or a negative value shows it.
                _isHidePanel = 0 < newValue;
                // 非表示処理
                Visible = !_isHidePanel;
                break;
        }
    }

    private void SetNameLabel() {
        if (_nameLabel == null || _unit == null) {
            return;
        }
        var className = string.Empty;
        DefClassTable.Pc.Data data;
        // If the class table has no entry for the class, the class name stays empty.
        if (_defClassTablePc.TryGetValue(_unit.ClassNo, out data)) {
            className = Localization.Get(data.NameId, true);
        }

        // A quid outside 0–10 shows the name in NGUI colour markup with the class name in the sub
        // label. Otherwise the main label shows only the class name and the sub label is hidden.
        if (_unit.Quid < 0 || _unit.Quid > 10) {
            _subNameLabel.text = className;
            _subNameLabel.gameObject.SetActive(true);
            _nameLabel.text = string.Format("[FF8400FF]{0}[-]", _unit.Name);
        } else {
            _nameLabel.text = className;
            _subNameLabel.gameObject.SetActive(false);
        }
    }

    private void OnUnitChanged(object sender, PropertyChangedEventArgs e) {
        switch (e.PropertyName) {
            // Only a Name change refreshes the labels; a Level change is ignored.
            case "Name": SetNameLabel(); break;
            case "Level": break;
        }
    }

    private void PanelUpdate() {
        if (this.UnityModel.IsNull() || this.UnityModel.GameObject.IsNull()) {
            return;
        }
        if (_cameraTransform.IsNull()) {
            return;
        }
        if (_isHidePanel) {
            this.Visible = false;
            return;
        }

        // 距離によってこのオブジェクトをアクティブ化
        var actorPos = this.UnityModel.GameObject.transform.position;
        var cameraPos = _cameraTransform.position;
        var distSqr = (actorPos - cameraPos).sqrMagnitude;
        const float MAXSIZE = 26;
        // The squared distance is compared with 26² = 676, so no square root is needed.
        if (distSqr > MAXSIZE * MAXSIZE) {
            this.Visible = false;
            return;
        }
        // Without the frame, Visible keeps whatever value it had.
        if (_contentsFrame == null) {
            return;
        }
        // スケーリング
        var dist = (_contentsFrame.position- _cameraTransform.position).magnitude* 0.15f;
        // A zero distance would collapse the widget to zero scale, so the update stops here.
        if (FloatExtention.IsEquals(0, dist)) {
            return;
        }
        dist = dist/ 250;
        _contentsFrame.localScale = Vector3.one* dist;
        var tmpPos = _contentsFrame.localPosition;
        var offSet = dist* 100 - 100;
        offSet = Mathf.Clamp(offSet, 0, 300);
        tmpPos.y = offSet;
        _contentsFrame.localPosition = tmpPos;
        if (!_contentsFrame.gameObject.activeSelf) {
            _contentsFrame.gameObject.SetActive(true);
        }
        this.Visible = true;
    }
}
