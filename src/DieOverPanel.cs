using UnityEngine;

/// <summary>
/// Panel "DieOverPanel": the death/continue panel shown by PlayPanel.GameOver when some hero is
/// above level 2.
/// </summary>
public class DieOverPanel : MonoBehaviour
{
}
