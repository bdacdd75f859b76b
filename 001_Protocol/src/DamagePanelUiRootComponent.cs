using UnityEngine;

// The root in the 3D UI under which actors' damage panels are placed.
public class DamagePanelUiRootComponent : MonoBehaviour
{
}
