using UnityEngine;

/// <summary>
/// World-map manager; its static flags are read by the level tiles and the setting button.
/// </summary>
public class WorldmapManager : MonoBehaviour {
	public static bool isSwiping;
	public static bool isRateShowing;
}
