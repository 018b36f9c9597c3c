using UnityEngine;

/// <summary>
/// One grid cell: xCell holds its world x and z; busy marks it taken by a building.
/// </summary>
public struct PositionParameters {
	public Vector2 xCell;
	public bool busy;
}
