using System;
using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts a fresh host with its own save file, captures what it prints, and drives it
/// with the example's commands.
/// </summary>
public abstract class HostTest : IDisposable
{
	protected readonly StringWriter output = new StringWriter();

	protected HostTest()
	{
		Host.Reset();
		SystemManager.Reset();
		Host.prefsPath = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json");
		Host.Out = output;
		UnityEngine.Random.InitState(1);
		Scenes.Register();
	}

	protected string Run(params string[] commands)
	{
		int start = output.GetStringBuilder().Length;
		foreach(var command in commands) Program.Execute(command);
		return output.ToString().Substring(start);
	}

	protected static T Find<T>(string name) where T : Component
	{
		return Program.Find(name).GetComponent<T>();
	}

	public void Dispose()
	{
		Host.Reset();
		Host.Out = Console.Out;
		File.Delete(Host.prefsPath);
	}
}
