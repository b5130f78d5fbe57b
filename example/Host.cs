// The example host: does the engine's part for the game's scripts. It lays a copy of the
// shipped data as the working folder, builds the scene and runs typed commands.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

public class Host
{
	readonly TextWriter output;
	readonly Dictionary<string, int> repeats = new Dictionary<string, int>();
	Player peer;

	public string WorkingFolder { get; private set; }

	// Copies the shipped data to a new folder, makes it the working folder and builds the scene.
	public Host(TextWriter output) : this(output, FreshCopy()) { }

	// Builds the scene on a working folder, such as that of an earlier host, for a second session
	// on the same data.
	public Host(TextWriter output, string workingFolder)
	{
		this.output = output;
		WorkingFolder = workingFolder;
		Directory.SetCurrentDirectory(WorkingFolder);
		Engine.Reset();
		Engine.ErrorPrinter = PrintError;
		Scene.Build();
	}

	static string FreshCopy()
	{
		string folder = Path.Combine(Path.GetTempPath(), "wizard-game-" + Guid.NewGuid().ToString("N"));
		CopyFolder(Path.Combine(AppContext.BaseDirectory, "data"), folder);
		return folder;
	}

	static void CopyFolder(string from, string to)
	{
		Directory.CreateDirectory(to);
		foreach (string file in Directory.GetFiles(from)) File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
		foreach (string dir in Directory.GetDirectories(from)) CopyFolder(dir, Path.Combine(to, Path.GetFileName(dir)));
	}

	// The same error frame after frame is printed once and counted.
	void PrintError(string message)
	{
		int seen;
		repeats.TryGetValue(message, out seen);
		repeats[message] = seen + 1;
		if (seen == 0) output.WriteLine("ERROR: " + message);
	}

	public void PrintRepeatedErrors()
	{
		foreach (KeyValuePair<string, int> pair in repeats)
			if (pair.Value > 1) output.WriteLine("ERROR (" + pair.Value + " times): " + pair.Key);
	}

	public string Screen()
	{
		StringBuilder text = new StringBuilder();
		foreach (GuiRecord r in Engine.Drawn) text.AppendLine(r.ToString());
		return text.ToString();
	}

	static string Rest(string[] words, int from)
	{
		return string.Join(" ", words, from, words.Length - from);
	}

	// Runs one typed command. Input commands act on the next frame and run it.
	public void Run(string line)
	{
		line = line.Trim();
		if (line == string.Empty || line.StartsWith("#")) return;
		string[] w = line.Split(' ');
		switch (w[0])
		{
			case "frames":
				Engine.Run(Convert.ToInt32(w[1]));
				break;
			case "press":
				Engine.Press(Input.ParseKey(w[1]));
				Engine.Frame();
				break;
			case "hold":
				Engine.Hold(Input.ParseKey(w[1]));
				break;
			case "release":
				Engine.Release(Input.ParseKey(w[1]));
				break;
			case "mouse":
				Engine.MoveMouse(Convert.ToSingle(w[1]), Convert.ToSingle(w[2]));
				break;
			case "mousedown":
				Engine.MouseDown(Convert.ToInt32(w[1]));
				Engine.Frame();
				break;
			case "mouseup":
				Engine.MouseUp(Convert.ToInt32(w[1]));
				break;
			case "axis":
				Engine.SetAxis(Rest(w, 1).Substring(0, Rest(w, 1).LastIndexOf(' ')), Convert.ToSingle(w[w.Length - 1]));
				break;
			case "click":
			case "rclick":
				Engine.Click(Rest(w, 1), w[0] == "click" ? 0 : 1);
				Engine.Frame();
				break;
			case "clickat":
			case "rclickat":
				Engine.ClickAt(Convert.ToSingle(w[1]), Convert.ToSingle(w[2]), w[0] == "clickat" ? 0 : 1);
				Engine.Frame();
				break;
			case "focus":
				GUI.FocusControl(Rest(w, 1));
				break;
			case "type":
				Engine.Type(Rest(w, 1), null);
				Engine.Frame();
				break;
			case "peer":
				// A second player, owned by another peer; its game sends its name and its name tag's text.
				NetworkManager manager = (NetworkManager)GameObject.Find("NetworkManager").GetComponent(typeof(NetworkManager));
				peer = (Player)Engine.InstantiateRemote(manager.playerPrefab, Scene.Spawn, Quaternion.identity).GetComponent(typeof(Player));
				peer.GetComponent<NetworkView>().RPC("updatePlayerInfo", RPCMode.All, w[1], 1);
				Engine.Frame();
				peer.tagCtrl.GetComponent<NetworkView>().RPC("updateText", RPCMode.All, w[1]);
				break;
			case "peerqueue":
				// What the second player's game does when it casts at the portal.
				((BattleSetup)GameObject.Find("portal").GetComponent(typeof(BattleSetup))).addPlayerToQueue(peer.playerName);
				Engine.Frame();
				break;
			case "peerdie":
				// What the second player's game sends when its health reaches 0.
				peer.GetComponent<NetworkView>().RPC("deathInBattle", RPCMode.All);
				peer.battleCtrl.GetComponent<NetworkView>().RPC("checkDeadPlayers", RPCMode.All);
				Engine.Frame();
				break;
			case "screen":
				output.Write(Screen());
				break;
			case "log":
				foreach (string entry in Engine.Log) output.WriteLine(entry);
				break;
			default:
				output.WriteLine("unknown command: " + line);
				break;
		}
	}
}
