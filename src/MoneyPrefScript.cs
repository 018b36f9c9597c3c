using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

/// <summary>
/// Holds a money value in an ObscuredInt; speed and flow are only declared and set here, never
/// read.
/// </summary>
public class MoneyPrefScript : MonoBehaviour {

	public float speed = 2f;
	public bool flow = false;
	public ObscuredInt currentMoneyVal = 1;
	private Transform thisTransform;


	void Start () {
		thisTransform = transform;
	}
}
