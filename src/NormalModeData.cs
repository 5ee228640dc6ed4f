/*
 * Serializable layout data: each entry gives a position, a direction string and a horizontal-bar
 * flag.
 */
using UnityEngine;

[System.Serializable]
public struct normalModeSettings
{
	public levelPositionsInfo[] levelPositions;
}

[System.Serializable]
public struct levelPositionsInfo
{
	public Vector3 position;
	public string direction;
	public bool isHorizontalBar;
}
