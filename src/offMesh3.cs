using UnityEngine;

/// <summary>
/// Toggles whether meshZemla renders when an object tagged "vassa" enters, but only while the
/// linked offMesh flag is still false.
/// </summary>
public class offMesh3 : MonoBehaviour 
{
	public Renderer meshZemla;
	public GameObject poezd;	
	public offMesh Front;
	
	private void Start () 
	{
	}	
	
	private void Update () 
	{
	}
	
	private void OnTriggerEnter(Collider other) 
	{
		if (!Front.flag && other.transform.tag == "vassa") 
		{
			if (meshZemla.enabled) 
			{
				meshZemla.enabled = false;
			} 
			else 
			{
				meshZemla.enabled = true;
			}
		}
	}
}
