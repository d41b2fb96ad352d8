// A plain stand-in for the Unity engine, not Unity itself: time, input and the platform stand for the
// device, and the host sets them; Text only holds what the HUD shows; LoadScene asks the host.
using System;

namespace UnityEngine {
	public static class Time {
		public static float deltaTime, timeScale = 1;
	}

	/// <summary>The host sets the mouse, touches and tilt; Down and Up are worked out against the last frame.</summary>
	public static class Input {
		public static Vector3 mousePosition, acceleration;
		public static bool mouseHeld;
		internal static bool last;
		public static Touch[] touches = new Touch[0];

		public static int touchCount { get { return touches.Length; } }

		public static bool GetMouseButton (int button) {
			return button == 0 && mouseHeld;
		}

		public static bool GetMouseButtonDown (int button) {
			return button == 0 && mouseHeld && !last;
		}

		public static bool GetMouseButtonUp (int button) {
			return button == 0 && !mouseHeld && last;
		}
	}

	public struct Touch {
		public TouchPhase phase;
		public Vector2 position;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended }

	public enum RuntimePlatform { LinuxPlayer, Android }

	public static class Application {
		public static RuntimePlatform platform;
	}

	public static class Debug {
		public static void Log (object message) {
			Console.Error.WriteLine (message);
		}
	}
}

namespace UnityEngine.UI {
	public class Text : Component {
		public string text = "";
		public Color color;
		public int fontSize;
	}
}

namespace UnityEngine.SceneManagement {
	public static class SceneManager {
		/// <summary>At the start of the next frame every scene object goes and the host's builder for the scene runs.</summary>
		public static void LoadScene (string sceneName) {
			Host.load = sceneName;
		}
	}
}
