using UnityEngine;

/// <summary>
/// Holder for the run's track objects; it has no behaviour of its own yet.
/// </summary>
public class Run_GameObjectManger : MonoBehaviour
{
}
