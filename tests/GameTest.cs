using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// Plays the game as example/ joins it, with what it prints captured and no saved preferences.
/// </summary>
public abstract class GameTest : IDisposable
{
	readonly TextWriter console = Console.Out;
	readonly StringWriter output = new StringWriter();

	protected GameTest()
	{
		Console.SetOut(output);
		PlayerPrefs.DeleteAll();
	}

	public void Dispose()
	{
		Console.SetOut(console);
	}

	protected string Printed => output.ToString();

	protected int Count(string printed)
	{
		return Regex.Matches(Printed, Regex.Escape(printed)).Count;
	}

	protected static void Play(params string[] lines)
	{
		foreach (var line in lines) Host.Play(line);
	}

	protected static T Find<T>(string name)
	{
		return GameObject.Find(name).GetComponent<T>();
	}
}
