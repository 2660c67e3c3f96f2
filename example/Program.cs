// The engine's part of starting the game: builds the first scene, runs about two seconds of frames
// and prints which scene loaded.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
	public static void Main()
	{
		EngineHost.Scenes = new[] { "Loading", "Menu", "TutorialScene", "BattleOne", "BattleTwo", "BattleThree", "BattleFour", "BattleFive" };
		EngineHost.SceneLoaded = name =>
		{
			Console.WriteLine("Scene loaded: " + name);
			if (name == "Loading")
			{
				new GameObject("AmplitudeAnalytics").AddComponent<AmplitudeAnalytics>();
				new GameObject("Loading").AddComponent<Loading>();
			}
		};
		SceneManager.LoadScene(0);
		EngineHost.Run(2);
		Console.WriteLine("After two seconds: scene " + Application.loadedLevel + ", " + Application.loadedLevelName);
	}
}
