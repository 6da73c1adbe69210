using UnityEngine;

/// <summary>
/// Toggles whether meshZemla renders when an object tagged "vassa" enters, but only once the linked
/// offMesh has set its flag.
/// </summary>
public class offMesh2 : MonoBehaviour {
	public Renderer meshZemla;
	public GameObject poezd;	
	public offMesh Front;
	
	private void Start () {
		
	}	
	
	private void Update () {
	
	}
	
	private void OnTriggerEnter(Collider other) {
		if (other.transform.tag == "vassa" && Front.flag) {
			if (meshZemla.enabled) {
				meshZemla.enabled = false;
			} else {
				meshZemla.enabled = true;
			}
		}
	}
}
