using UnityEngine;

/// <summary>
/// Each time an object tagged "vassa" enters this trigger, it flips textCam.mayPerekl.
/// </summary>
public class kor_tunel : MonoBehaviour {
	public CameraController textCam;
	
	private void Start () {
		
	}	
	
	private void Update () {
	
	}
	
	private void OnTriggerEnter(Collider other) {		
		if (other.transform.tag == "vassa") {
			if (!textCam.mayPerekl) {
				textCam.mayPerekl = true;
			} else {
				textCam.mayPerekl = false;
			}
		}
	}
}
