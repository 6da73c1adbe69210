using UnityEngine;

public class CameraController : MonoBehaviour
{
	/// <summary>
	/// Flipped by kor_tunel each time the tunnel is entered.
	/// </summary>
	public bool mayPerekl;
}
