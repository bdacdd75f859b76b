using UnityEngine;

// The root in the 3D UI under which actors' name panels are placed.
public class NamePanelUiRootComponent : MonoBehaviour
{
}
