using UnityEngine;

/// <summary>
/// On each entry by an object tagged "vassa", this sets flag and toggles whether meshZemla renders;
/// this class never clears flag.
/// </summary>
public class offMesh : MonoBehaviour {
	public Renderer meshZemla;
	public GameObject poezd;	
	public bool flag;
	
	private void Start () {
		
	}	
	
	private void Update () {
	
	}
	
	private void OnTriggerEnter(Collider other) {
		if (other.transform.tag == "vassa") {
			flag=true;
			if (meshZemla.enabled) {
				meshZemla.enabled = false;
			} else {
				meshZemla.enabled = true;
			}
		}
	}
}
