using UnityEngine;

/// <summary>
/// Movement values of a character, read by MainScript's jump, squash, move and turn.
/// </summary>
[System.Serializable]
public class CharacterCharacteristics {
	public float jumpForce = 4f;
	public float scaleChangeSpeed = 2f;
	public Vector3 maxChangeScale = new Vector3(1.2f, 0.8f, 1f);
	public float characterSpeed = 6f;
	public float rotationSpeed = 10f;
}
