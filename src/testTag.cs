using UnityEngine;

public class testTag : MonoBehaviour {
    
    // Update is called once per frame
    void Update () {
        // Searches the scene by tag every frame, and needs an object with this tag to be present.
        Debug.Log (GameObject.FindGameObjectWithTag ("JetBlue").name);
    }
}
