/*
 * Enumerates the interface screens and game outcomes, with None first.
 */
using UnityEngine;

public enum InterfaceMode
{
	None,
	MainMenu,
	Settings,
	LevelSelect,
	MultiplayerSelect,
	Lobby,
	Game,
	GameMenu,
	Win,
	Loose
}
