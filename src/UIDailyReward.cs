using UnityEngine;

/// <summary>
/// The daily gift popup; its buttons call UIManager.
/// </summary>
public class UIDailyReward : MonoBehaviour
{
}
