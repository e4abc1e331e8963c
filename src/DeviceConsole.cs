using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Added by CreateUIPanel. Each log message of a kind switched on in SETLOG becomes a row under
/// CreateUIPanel.LogContainer; SaveLog writes every message received to a file.
/// </summary>
public class DeviceConsole : MonoBehaviour
{
	/// <summary>
	/// One key per kind of log message; CreateUI makes a settings toggle for each.
	/// </summary>
	public static Dictionary<string, bool> SETLOG = new Dictionary<string, bool>
	{
		{ "Log", true }, { "Warning", true }, { "Error", true }, { "Exception", true }, { "Assert", true },
	};
	static List<string> messages = new List<string>();

	void Awake()
	{
		Application.logMessageReceived += HandleLog;
	}

	void OnDestroy()
	{
		Application.logMessageReceived -= HandleLog;
	}

	void HandleLog(string condition, string stackTrace, LogType type)
	{
		messages.Add(type + ": " + condition);
		if (!SETLOG[type.ToString()])
			return;
		// LogItem colours: 1 plain, 2 yellow, 3 red.
		GameObject row = CreateUIPanel.LogItem(type == LogType.Log ? 1 : type == LogType.Warning ? 2 : 3);
		row.transform.GetChild(0).GetComponent<Text>().text = condition;
		row.transform.SetParent(CreateUIPanel.LogContainer.transform);
	}

	public static void SaveLog()
	{
		Directory.CreateDirectory(Application.persistentDataPath);
		string path = Path.Combine(Application.persistentDataPath, "DeviceConsole.log");
		File.WriteAllLines(path, messages);
		Debug.Log("Log saved to " + path);
	}
}
