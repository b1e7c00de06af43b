// One app session serves the whole run, as in Unity: each test clears PlayerPrefs, loads its scene and types the example's commands.
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Harness
{
	static bool booted;
	readonly StringWriter output = new StringWriter();

	protected Harness(string scene = "Gameplay")
	{
		System.Console.SetOut(output);
		if (!booted)
		{
			booted = true;
			Game.Boot();
		}
		Time.timeScale = 1;
		PlayerPrefs.DeleteAll();
		SceneManager.LoadScene(scene);
		output.GetStringBuilder().Clear();
	}

	protected string Output => output.ToString();

	protected static void Run(params string[] commands)
	{
		foreach (var command in commands)
			Game.Run(command);
	}

	// Waits for the fade, then presses the start button.
	protected static void StartRun() => Run("frames 61", "click GameControllerObj startBtnOnClick");

	protected static T Get<T>(string name) where T : class => GameObject.Find(name)?.GetComponent<T>();

	protected static string Text(string name) => Get<UnityEngine.UI.Text>(name).text;

	protected static bool Active(string name) => GameObject.Find(name) != null;
}
