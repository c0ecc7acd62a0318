using UnityEngine;

public class SolvodexDaydreamTest : MonoBehaviour {
  // Update is called once per frame
  void Update() {
    // Overwrites this object's rotation with the controller orientation every frame, replacing any
    // rotation set elsewhere.
    transform.rotation = solvodex.SolvodexDaydreamController.Orientation;
  }
}
