using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The game keeps its state in statics, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts with empty prefs, an empty scene and the log captured; scenes are built through
/// the example's host, as the game starts.
/// </summary>
public abstract class HostTest : IDisposable
{
	protected readonly StringWriter log = new StringWriter();
	readonly TextWriter console = Console.Out;

	protected HostTest()
	{
		PlayerPrefs.DeleteAll();
		Program.scene.ForEach(UnityEngine.Object.Destroy);
		Program.scene.Clear();
		Screen.width = 1280;
		Screen.height = 720;
		Console.SetOut(log);
	}

	public void Dispose()
	{
		Console.SetOut(console);
	}

	protected int Logged(string text)
	{
		return Regex.Matches(log.ToString(), Regex.Escape(text)).Count;
	}

	protected void ClearLog()
	{
		log.GetStringBuilder().Clear();
	}
}
