/*
 * Subclass of Loader whose overrides only call the base method, so it behaves the same as Loader.
 * Its StartGame override keeps the RPC attribute.
 */
using UnityEngine;

public class NetworkLoader : Loader
{
	protected override void Start ()
	{
		base.Start();
	}
	
	protected override void OnGUI ()
	{
		base.OnGUI();
	}
	
	protected override void CreateServer ()
	{
		base.CreateServer();
	}
	
	protected override void JoinToServer ()
	{
		base.JoinToServer();
	}
	
	protected override void DisconnectFromServer ()
	{
		base.DisconnectFromServer();
	}
	
	protected override void OnConnectedToServer ()
	{
		base.OnConnectedToServer();
	}
	
	protected override void OnDisconnectedFromServer ()
	{
		base.OnDisconnectedFromServer();
	}
	
	[RPC]
	protected override void StartGame ()
	{
		base.StartGame();
	}
}
