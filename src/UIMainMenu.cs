using UnityEngine;

/// <summary>
/// The main menu panel; its buttons call UIManager.
/// </summary>
public class UIMainMenu : MonoBehaviour
{
}
