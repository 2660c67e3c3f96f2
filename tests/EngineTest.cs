using UnityEngine;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class EngineTest
{
	protected EngineTest()
	{
		EngineHost.Reset();
		EngineHost.Scenes = new[] { "Loading", "Menu", "TutorialScene", "BattleOne" };
		Telsafen.Kepler.Client.Storage.GameplayStorage.AllTower.Clear();
	}

	/// <summary>Adds a component whose serialized fields (name, value pairs) are set before its
	/// Awake, as a loaded scene has them.</summary>
	protected static T Add<T>(GameObject go, params object[] fields) where T : Component
	{
		bool active = go.activeSelf;
		go.SetActive(false);
		T component = go.AddComponent<T>();
		for (int i = 0; i < fields.Length; i += 2)
		{
			EngineHost.Set(component, (string)fields[i], fields[i + 1]);
		}
		go.SetActive(active);
		return component;
	}

	protected static GameObject Child(GameObject parent, string name, params System.Type[] components)
	{
		var child = new GameObject(name, components);
		child.transform.SetParent(parent.transform, false);
		return child;
	}

	protected static string Logged { get { return string.Join(",", Amplitude.Instance.Events); } }
}
