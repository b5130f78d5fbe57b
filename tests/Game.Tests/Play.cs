// Drives the example host's scene as a player would, for the tests.
using System;
using System.IO;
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

	public string AccountLine(string name, int line)
	{
		return File.ReadAllLines(Path.Combine(Host.WorkingFolder, "Userdata", name + ".txt"))[line];
	}

	public Connecter Connecter { get { return (Connecter)GameObject.Find("Connecter").GetComponent(typeof(Connecter)); } }
	public Player Player { get { return Connecter.playerCtrl; } }

	public void Dispose()
	{
		Directory.SetCurrentDirectory(Path.GetTempPath());
		if (ownsFolder && Directory.Exists(Host.WorkingFolder)) Directory.Delete(Host.WorkingFolder, true);
	}
}
