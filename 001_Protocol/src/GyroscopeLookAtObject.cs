using UnityEngine;

// Marks the object a gyroscope-driven camera looks at.
public class GyroscopeLookAtObject : MonoBehaviour
{
}
