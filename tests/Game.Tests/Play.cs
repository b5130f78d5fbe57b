// Drives the example host's scene as a player would, for the tests.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class Play : IDisposable
{
	public readonly Host Host;
	readonly bool ownsFolder;

	public Play()
	{
		Host = new Host(TextWriter.Null);
		ownsFolder = true;
		Host.Run("frames 1");
	}

	// A new scene on the working folder of an earlier one.
	public Play(Play earlier)
	{
		Host = new Host(TextWriter.Null, earlier.Host.WorkingFolder);
		Host.Run("frames 1");
	}

	public void Do(params string[] commands)
	{
		foreach (string c in commands) Host.Run(c);
	}

	public string Screen { get { return Host.Screen(); } }

	public void LogIn(string name, string password)
	{
		Do("focus Name", "type " + name, "focus Password", "type " + password, "click Log in", "frames 2");
	}

	// Walks (W or S, then D or A) until the player stands at the scene's station k.
	public void WalkTo(int station)
	{
		Walk(Scene.Station(station).z - Player.transform.position.z, "W", "S");
		Walk(Scene.Station(station).x - Player.transform.position.x, "D", "A");
	}

	void Walk(float distance, string ahead, string back)
	{
		string key = distance > 0 ? ahead : back;
		Do("hold " + key, "frames " + (int)Math.Round(Math.Abs(distance) / (5f * Time.deltaTime)), "release " + key, "frames 1");
	}

	// Looks at what stands at the station, presses E and picks the first option.
	public void Talk()
	{
		Do("frames 1", "press E", "frames 1", "clickat " + (UnityEngine.Screen.width / 2 + 59) + " " + (UnityEngine.Screen.height / 2 + 11));
	}

	// Holds Alt, opens the spell picker of a bar slot (1-5) and picks a learned spell.
	public void SetSlot(int slot, int spell)
	{
		int x = UnityEngine.Screen.width / 2 - 257 + 50 + 61 * (slot - 1);
		int extra = spell > 15 ? 3 : spell > 10 ? 2 : spell > 5 ? 1 : 0;
		int y = UnityEngine.Screen.height - 85 - 61 + 15 - 61 * spell + extra * 305;
		Do("hold LeftAlt", "clickat " + (x + 28) + " " + (UnityEngine.Screen.height - 70 + 28),
			"clickat " + (x + extra * 61 + 28) + " " + (y + 28), "release LeftAlt");
	}

	// Left click with the mouse in the middle of the screen, where a locked cursor stays.
	public void Cast()
	{
		Do("mouse " + UnityEngine.Screen.width / 2 + " " + UnityEngine.Screen.height / 2, "mousedown 0", "mouseup 0");
	}

	public void Chat(string message)
	{
		Do("press Return", "type " + message, "press Return", "frames 1");
	}

	// Clicks the middle of the first drawn control of that kind whose rectangle starts at (x, y).
	public void ClickControl(string kind, float x, float y)
	{
		foreach (GuiRecord r in Engine.Drawn)
			if (r.kind == kind && Math.Abs(r.rect.x - x) < 0.5f && Math.Abs(r.rect.y - y) < 0.5f)
			{
				Do("clickat " + (r.rect.x + r.rect.width / 2) + " " + (r.rect.y + r.rect.height / 2));
				return;
			}
		throw new InvalidOperationException(kind + " at " + x + "," + y + " is not drawn");
	}

	public bool Shows(string text)
	{
		foreach (GuiRecord r in Engine.Drawn)
			if (r.text.Contains(text)) return true;
		return false;
	}

	public string AccountLine(string name, int line)
	{
		return File.ReadAllLines(Path.Combine(Host.WorkingFolder, "Userdata", name + ".txt"))[line];
	}

	public Connecter Connecter { get { return (Connecter)GameObject.Find("Connecter").GetComponent(typeof(Connecter)); } }
	public Player Player { get { return Connecter.playerCtrl; } }
	// The second player that the host's peer command added.
	public Player Peer { get { return GameObject.FindGameObjectsWithTag("Player").Select(g => g.GetComponent<Player>()).Single(r => r != Player); } }

	public void Dispose()
	{
		Directory.SetCurrentDirectory(Path.GetTempPath());
		if (ownsFolder && Directory.Exists(Host.WorkingFolder)) Directory.Delete(Host.WorkingFolder, true);
	}
}
