// Stand-in for the Unity engine (not Unity): the UI components, UnityEvent and SceneManager the
// game's scripts use. Nothing is drawn; the components keep their state.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	[Serializable]
	public class UnityEvent
	{
		readonly List<UnityAction> listeners = new List<UnityAction>();

		public void AddListener(UnityAction call) { listeners.Add(call); }

		public void Invoke()
		{
			foreach (UnityAction call in listeners.ToList()) call();
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		/// <summary>
		/// Loads at once in this stub. Unity loads the scene on the next frame, so objects found
		/// just after the call differ.
		/// </summary>
		public static void LoadScene(int sceneBuildIndex) { Load(sceneBuildIndex); }
		public static void LoadScene(string sceneName) { Load(Array.IndexOf(EngineHost.Scenes, sceneName)); }

		/// <summary>Clears the scene's objects, except prefabs and those kept by DontDestroyOnLoad,
		/// then tells the host, which builds the new scene.</summary>
		static void Load(int index)
		{
			if (index < 0 || index >= EngineHost.Scenes.Length)
			{
				throw new ArgumentException("Scene is not in the build's scene list: " + index);
			}
			foreach (GameObject go in Engine.objects.Where(o => o.transform.parent == null && !o.isPrefab && !o.kept).ToList())
			{
				Object.Destroy(go);
			}
			Application.loadedLevel = index;
			Application.loadedLevelName = EngineHost.Scenes[index];
			if (EngineHost.SceneLoaded != null) EngineHost.SceneLoaded(Application.loadedLevelName);
		}
	}
}

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class Selectable : MonoBehaviour
	{
		public bool interactable = true;
	}

	public class Button : Selectable
	{
		[Serializable]
		public class ButtonClickedEvent : UnityEvent { }

		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class GridLayoutGroup : MonoBehaviour
	{
		public Vector2 spacing;
		public Vector2 cellSize;
	}

	public abstract class BaseMeshEffect : MonoBehaviour
	{
		public virtual bool IsActive() { return isActiveAndEnabled; }
		public abstract void ModifyMesh(VertexHelper vh);
	}

	public class VertexHelper
	{
		readonly List<UIVertex> vertices = new List<UIVertex>();

		public int currentVertCount { get { return vertices.Count; } }
		public void AddVert(UIVertex v) { vertices.Add(v); }
		public void PopulateUIVertex(ref UIVertex vertex, int i) { vertex = vertices[i]; }
		public void SetUIVertex(UIVertex vertex, int i) { vertices[i] = vertex; }

		public void GetUIVertexStream(List<UIVertex> stream)
		{
			stream.Clear();
			stream.AddRange(vertices);
		}
	}
}
