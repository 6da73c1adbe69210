using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lobby texts in the player's language. The keys are the English texts themselves.
/// </summary>
public static class Localizator
{
	private static readonly Dictionary<string, string> russian = new Dictionary<string, string>
	{
		{ "Create Server", "Создать сервер" },
		{ "Provide IP address to your friends", "Сообщите IP адрес друзьям" },
		{ "Join to Server", "Присоединиться к серверу" },
		{ "Put server IP address here", "Введите IP адрес сервера" },
		{ "Connect to Server", "Подключиться к серверу" },
		{ "Disconnect from Server", "Отключиться от сервера" },
		{ "Wait while server starting the game", "Подождите, пока сервер начнёт игру" },
		{ "Start Game", "Начать игру" },
		{ "Back", "Назад" },
		{ "Connection status", "Состояние подключения" },
		{ "Player ID", "Номер игрока" },
		{ "Player IP address", "IP адрес игрока" },
		{ "Ping", "Пинг" }
	};
	
	/// <summary>
	/// The key's text in the system language; a key or a language with no entry comes back as the key.
	/// </summary>
	public static string GetString(string key)
	{
		string text;
		
		if(Application.systemLanguage == SystemLanguage.Russian && russian.TryGetValue(key, out text))
		{
			return text;
		}
		return key;
	}
}
