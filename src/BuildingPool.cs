using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Reuses buildings: MainScript.releaseBuildingObj deactivates them, and poolBuilding takes an
/// inactive one of the asked name before making a new one from its prefab.
/// </summary>
public class BuildingPool : MonoBehaviour {
	public GameObject[] buildings;

	private List<GameObject> madeBuildings = new List<GameObject>();

	public GameObject poolBuilding(string prefabName, Vector3 position, Quaternion rotation) {
		foreach (GameObject building in madeBuildings) {
			if (!building.activeInHierarchy && building.name == prefabName) {
				building.transform.position = position;
				building.transform.rotation = rotation;
				building.SetActive(true);
				return building;
			}
		}
		foreach (GameObject prefab in buildings) {
			if (prefab.name == prefabName) {
				GameObject building = Instantiate(prefab, position, rotation) as GameObject;
				// Named as its prefab, not "(Clone)", so later lookups match.
				building.name = prefabName;
				madeBuildings.Add(building);
				return building;
			}
		}
		return null;
	}
}
