// Plain stand-in for Unity's UI (UnityEngine.UI) and scene manager (UnityEngine.SceneManagement).
namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
		public Color32 color;
	}
	public class Image : Behaviour
	{
		public Sprite sprite;
		public Color32 color;
		public float fillAmount = 1;
	}
	public class Button : Behaviour { }
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		// The last scene asked for; the host reads it.
		public static string requestedScene;
		public static void LoadSceneAsync (string sceneName) { requestedScene = sceneName; }
	}
}
