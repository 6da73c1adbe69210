/*
 * Multiplayer lobby screen built on Unity's immediate-mode GUI and legacy Network API. Start
 * computes every layout rectangle once from the screen size, and OnGUI then redraws each frame one
 * of four states chosen by Network.isServer, Network.isClient and isWaitForServerClient. Buttons
 * create a server, connect to the typed IP or disconnect, and Unity's connect and disconnect
 * callbacks move the screen between states. The host's Start button sends the StartGame RPC to
 * every peer, and each one then loads nextSceneID.
 */
using UnityEngine;

public class Loader : MonoBehaviour
{
	/// <summary>
	/// Scene index that StartGame loads on the host and on each client.
	/// </summary>
	public int nextSceneID;
	
	public GUIStyle		textStyle;
	public GUIStyle		smallTextStyle;
	/// <summary>
	/// Built in Start as a copy of textStyle with black text.
	/// </summary>
	private GUIStyle	buttonStyle;
	
	/// <summary>
	/// These two right-end textures fill the wide 30% right part of the create and join buttons.
	/// </summary>
	public Texture2D	rightCreateButtonPart;
	public Texture2D	rightJoinButtonPart;
	public Texture2D	leftButtonPart;
	public Texture2D	middleButtonPart;
	public Texture2D	rightButtonPart;
	
	/// <summary>
	/// Each array holds four rects from GetTrippleButtonRect: [0] is the click area and [1] to [3]
	/// are the left, middle and right texture parts.
	/// </summary>
	private Rect[] createServerRect, joinToServerRect;
	private Rect descriptionTopRect, ipAdressRect;
	private Rect[] connectButtonRect;
	private Rect playersInfoRect;
	private Rect statusDescriptionRect, statusRect;
	private Rect[] backButtonRect;
	private Rect[] StartButtonRect;
	
	private string descriptionTop, ipAdress;
	/// <summary>
	/// True only while a client is on the IP entry screen and not yet connected.
	/// </summary>
	private bool isWaitForServerClient;
	
	// Use this for initialization
	protected virtual void Start ()
	{
		buttonStyle = new GUIStyle(textStyle);
		buttonStyle.normal.textColor = Color.black;
		
		descriptionTop = string.Empty;
		ipAdress = "192.168.9.175";
			
		// For example, a 1920x1080 screen gives w = 576 and h = 216.
		float w = Screen.width * 0.3f;
		float h = Screen.height * 0.2f;
		
		//Основні
		createServerRect = GetTrippleButtonRect(0.5f, 0.3f, w, h, false);
		joinToServerRect = GetTrippleButtonRect(0.5f, 0.55f, w, h, false);
		descriptionTopRect = GetRect(0.5f, 0.4f, w, h);
		ipAdressRect = GetRect(0.5f, 0.35f, w, h/2);
		connectButtonRect = GetTrippleButtonRect(0.5f, 0.5f, w, h/2, true);
		// Sized from the measured text, so the label always fits its localized string.
		statusDescriptionRect = GetLeftRect(0.05f, 0.7f, Localizator.GetString("Connection status"), smallTextStyle);
		statusRect = GetLeftRect(0.05f, 0.75f, w, h/2);
		playersInfoRect = GetRect(0.5f, 0.6f, Screen.width * 0.5f, Screen.height * 0.3f);
		
		backButtonRect = GetTrippleButtonRect(0.9f, 0.1f, w/2, h/2, true);
		StartButtonRect = GetTrippleButtonRect (0.5f, 0.7f, w, h/2, true);
			
	}
	
	protected virtual void OnGUI ()
	{
		// These settings change the shared skin, so the IP text field also uses size 30.
		GUI.skin.button.fontSize = 30;
		GUI.skin.textField.fontSize = 30;
		
		//Если еще только игра только началась
		if(!Network.isServer && !isWaitForServerClient && !Network.isClient)
		{
			//Создание сервера
			if(DrawTrippleButton(createServerRect, leftButtonPart, middleButtonPart, rightCreateButtonPart, Localizator.GetString("Create Server"), buttonStyle))
			{
				CreateServer();
				
				descriptionTop = Localizator.GetString("Provide IP address to your friends");
				// Recomputed because the rect is sized to fit descriptionTop, which has just
				// changed.
				descriptionTopRect = GetRect(0.5f, 0.2f, descriptionTop, textStyle);
			}
			//Присоединение к серверу
			if(DrawTrippleButton(joinToServerRect, leftButtonPart, middleButtonPart, rightJoinButtonPart, Localizator.GetString("Join to Server"), buttonStyle))
			{
				descriptionTop = Localizator.GetString("Put server IP address here");
				descriptionTopRect = GetRect(0.5f, 0.2f, descriptionTop, textStyle);
				isWaitForServerClient = true;
			}
			//Кнопка назад
			if(DrawTrippleButton(backButtonRect, leftButtonPart, middleButtonPart, rightButtonPart, Localizator.GetString("Back"), buttonStyle))
			{
				// Leaves the lobby by loading scene index 0.
				Application.LoadLevel(0);
			}
		}
		//Если сервер запущен
		else if(Network.isServer)
		{
			
			GUI.Label(descriptionTopRect, descriptionTop, textStyle);
			// Shows the host's own IP so clients can type it in.
			GUI.Label(ipAdressRect, Network.player.ipAddress, textStyle);
			DisplayConnectionStatus();
			DisplayConnectedPlayersTable();
			
			if(DrawTrippleButton(StartButtonRect, leftButtonPart, middleButtonPart, rightButtonPart, Localizator.GetString("Start Game"), buttonStyle))
			{
				// RPCMode.All runs StartGame on the host as well, so every peer loads nextSceneID;
				// this needs a NetworkView on this GameObject.
				networkView.RPC("StartGame", RPCMode.All);
			}
			
			//Кнопка выйти из игры (отсоединиться от мультиплеерной игры)
			if(DrawTrippleButton(backButtonRect, leftButtonPart, middleButtonPart, rightButtonPart, Localizator.GetString("Back"), buttonStyle))
			{
				DisconnectFromServer();
			}
		}
		//Если мы уже присоединились к серверу
		else if(Network.isClient)
		{
			
		
			GUI.Label (descriptionTopRect, descriptionTop, textStyle);
			
			//Кнопка отсоединиться от сервера
			if(DrawTrippleButton(connectButtonRect, leftButtonPart, middleButtonPart, rightButtonPart, Localizator.GetString("Disconnect from Server"), buttonStyle))
			{
				DisconnectFromServer();
			}
			
			DisplayConnectionStatus();
			
			//Кнопка выйти из игры (отсоединиться от мультиплеерной игры)
			if(DrawTrippleButton(backButtonRect, leftButtonPart, middleButtonPart, rightButtonPart, Localizator.GetString("Back"), buttonStyle))
			{
				DisconnectFromServer();
				isWaitForServerClient = false;
			}
		}
		//Если мы хотим присоединиться к серверу
		else if(isWaitForServerClient)
		{
			GUI.Label(descriptionTopRect, descriptionTop, textStyle);
			
			// GUI.TextField returns the edited text, which must be stored back each frame or
			// typing would be lost.
			ipAdress = GUI.TextField(ipAdressRect, ipAdress);
			
			//Кнопка коннект, а также кнопка возврата в начало всего
			if(DrawTrippleButton(connectButtonRect, leftButtonPart, middleButtonPart, rightButtonPart, Localizator.GetString("Connect to Server"), buttonStyle))
			{
				// The connection finishes later, and success arrives through OnConnectedToServer.
				JoinToServer();
			}
			
			DisplayConnectionStatus();
			
			if(DrawTrippleButton(backButtonRect, leftButtonPart, middleButtonPart, rightButtonPart, Localizator.GetString("Back"), buttonStyle))
			{
				isWaitForServerClient = false;
			}
		}
	}
	
	/// <summary>
	/// Unity calls this on a client once its connection succeeds; clearing the flag lets the
	/// Network.isClient branch take over.
	/// </summary>
	protected virtual void OnConnectedToServer()
	{
		descriptionTop = Localizator.GetString("Wait while server starting the game");
		descriptionTopRect = GetRect(0.5f, 0.2f, descriptionTop, textStyle);
		isWaitForServerClient = false;
	}
	
	/// <summary>
	/// Unity calls this after a disconnect; a client goes back to the IP entry screen so it can
	/// reconnect.
	/// </summary>
	protected virtual void OnDisconnectedFromServer()
	{
		if(Network.isServer)
		{
			isWaitForServerClient = false;
		}
		else
		{
			isWaitForServerClient = true;
			
			descriptionTop = Localizator.GetString("Put server IP address here");
			descriptionTopRect = GetRect(0.5f, 0.2f, descriptionTop, textStyle);
		}
	}
	
	protected virtual void CreateServer()
	{
		// Allows up to 10 connections on port 25000 without NAT punchthrough; JoinToServer must
		// use the same port.
		Network.InitializeServer(10, 25000, false);
	}
	
	protected virtual void JoinToServer()
	{
		Network.Connect(ipAdress, 25000);
	}
	
	[RPC]
	protected virtual void StartGame ()
	{
		Application.LoadLevel(nextSceneID);
	}
	
	protected virtual void DisconnectFromServer()
	{
		Network.Disconnect();
	}
	
	/// <summary>
	/// Draws a header row, then the local player's row, then one row per Network.connections entry;
	/// with no connections only the first two rows appear.
	/// </summary>
	private void DisplayConnectedPlayersTable()
	{
		//Отображаем информацию о всех игроках
		NetworkPlayer[] connectedPlayers = Network.connections;
		
		GUILayout.BeginArea(playersInfoRect, smallTextStyle);	//начало таблицы
		
		//Шапка таблицы
		GUILayout.BeginHorizontal();
		
		GUILayout.Label(Localizator.GetString("Player ID"), smallTextStyle);
		GUILayout.FlexibleSpace();
		
		GUILayout.Label(Localizator.GetString("Player IP address"), smallTextStyle);
		GUILayout.FlexibleSpace();
		
		GUILayout.Label(Localizator.GetString("Ping"), smallTextStyle);
		
		GUILayout.EndHorizontal();
		
		//Информация о нас
		GUILayout.BeginHorizontal();
		
		GUILayout.Label(Network.player.ToString(), smallTextStyle);
		GUILayout.FlexibleSpace();
		
		GUILayout.Label(Network.player.ipAddress, smallTextStyle);
		GUILayout.FlexibleSpace();
		
		GUILayout.Label(Network.GetLastPing(Network.player).ToString(), smallTextStyle);
		
		GUILayout.EndHorizontal();
		
		GUILayout.BeginVertical ();
		
		for(int i = 0; i < connectedPlayers.Length; i++)
		{
			GUILayout.BeginHorizontal();
			
			GUILayout.Label(connectedPlayers [i].ToString(), smallTextStyle);
			GUILayout.FlexibleSpace();
			
			GUILayout.Label(connectedPlayers [i].ipAddress, smallTextStyle);
			GUILayout.FlexibleSpace();
			
			GUILayout.Label(Network.GetLastPing(connectedPlayers [i]).ToString(), smallTextStyle);
			
			GUILayout.EndHorizontal();
		}
		
		GUILayout.EndVertical();
		
		GUILayout.EndArea(); //Конец таблицы
	}
	
	/// <summary>
	/// Shows the name of the Network.peerType value, such as Server or Client.
	/// </summary>
	private void DisplayConnectionStatus()
	{
		GUI.Label(statusDescriptionRect, Localizator.GetString("Connection status"), smallTextStyle);
		GUI.Label(statusRect, Network.peerType.ToString(), smallTextStyle);
	}
	
	/// <summary>
	/// Centres a rect of the given size on a point given as fractions of the screen; for example,
	/// left 0.5 with width 576 on a 1920-wide screen gives x = 960 - 288 = 672.
	/// </summary>
	protected Rect GetRect(float left, float top, float width, float height)
	{
		return new Rect(Screen.width * left - width / 2, Screen.height * top - height / 2, width, height);
	}
	
	/// <summary>
	/// Takes its size from the style's measurement of the text rather than from fixed values.
	/// </summary>
	protected Rect GetRect(float left, float top, string contentString, GUIStyle style)
	{
		Vector2 size = style.CalcSize(new GUIContent(contentString));
		
		return new Rect(Screen.width * left - size.x / 2, Screen.height * top - size.y / 2, size.x, size.y);
	}
	
	protected Rect GetRect(float left, float top, GUIContent content, GUIStyle style)
	{
		Vector2 size = style.CalcSize(content);
		
		return new Rect(Screen.width * left - size.x / 2, Screen.height * top - size.y / 2, size.x, size.y);
	}
	
	/// <summary>
	/// Puts the left edge at the given fraction of the screen width and centres the rect vertically
	/// on top.
	/// </summary>
	protected Rect GetLeftRect(float left, float top, float width, float height)
	{
		return new Rect(Screen.width * left, Screen.height * top - height / 2, width, height);
	}
	
	protected Rect GetLeftRect(float left, float top, string contentString, GUIStyle style)
	{
		Vector2 size = style.CalcSize(new GUIContent(contentString));
		
		return new Rect(Screen.width * left, Screen.height * top - size.y / 2, size.x, size.y);
	}
	
	/// <summary>
	/// Splits the button into parts of 10/80/10 percent of the width when simple and 10/60/30
	/// otherwise; for w = 576 the non-simple parts are 57.6, 345.6 and 172.8 wide and start at
	/// offsets 0, 57.6 and 403.2.
	/// </summary>
	protected Rect[] GetTrippleButtonRect(float left, float top, float width, float height, bool isSimpleButton)
	{
		Rect[] rects = new Rect[4];
		
		rects[0] = GetRect(left, top, width, height);
		
		if(isSimpleButton)
		{
			rects[1] = new Rect(Screen.width * left - width / 2, Screen.height * top - height / 2, width*0.1f, height);
			rects[2] = new Rect(Screen.width * left - width / 2 + width*0.1f, Screen.height * top - height / 2, width * 0.8f, height);
			rects[3] = new Rect(Screen.width * left - width / 2 + width*0.9f, Screen.height * top - height / 2, width*0.1f, height);
		}
		else
		{
			rects[1] = new Rect(Screen.width * left - width / 2, Screen.height * top - height / 2, width*0.1f, height);
			rects[2] = new Rect(Screen.width * left - width / 2 + width*0.1f, Screen.height * top - height / 2, width * 0.6f, height);
			rects[3] = new Rect(Screen.width * left - width / 2 + width*0.7f, Screen.height * top - height / 2, width*0.3f, height);
		}
		
		return rects;
	}
	
	/// <summary>
	/// Draws the three textures with the text over the middle part, then a text-free GUI.Button
	/// over the whole area, and returns true on the frame it is clicked.
	/// </summary>
	protected bool DrawTrippleButton(Rect[] rects, Texture2D leftTexture, Texture2D centerTexture, Texture2D rightTexture, string text, GUIStyle style)
	{
		GUI.DrawTexture(rects[1], leftTexture);
		GUI.DrawTexture(rects[2], centerTexture);
		GUI.DrawTexture(rects[3], rightTexture);
		
		GUI.Label(rects[2], text, style);
		
		if(GUI.Button(rects[0], string.Empty, style))
		{
			return true;
		}
		return false;
	}
}
