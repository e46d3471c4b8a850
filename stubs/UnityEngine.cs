// Stand-in for the Unity engine, which is not rebuilt: only the members that the scripts and the start call.
// GUI draws as text, one line a call; WWW downloads with HttpClient. SendMessage and Step do the engine's own part.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Http;
using System.Reflection;

namespace UnityEngine {
	public class MonoBehaviour {
		List<IEnumerator> routines = new List<IEnumerator>();

		// Runs the routine to its first yield at once; Step resumes the rest one step a frame.
		public void StartCoroutine(IEnumerator routine) {
			if (routine.MoveNext()) routines.Add(routine);
		}

		// One frame: each running coroutine resumes once. Tells whether any is still running.
		public bool Step() {
			foreach (IEnumerator routine in routines.ToArray())
				if (!routine.MoveNext()) routines.Remove(routine);
			return routines.Count > 0;
		}

		// Calls a message of the script by name, as the engine does, private ones too.
		public void SendMessage(string methodName) {
			GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(this, null);
		}

		public static void print(object message) {
			Debug.Log(message);
		}
	}

	public class WWW {
		public string error;
		public string text;
		public Texture2D texture;

		public WWW(string url) {
			try {
				using (HttpClient client = new HttpClient()) {
					HttpResponseMessage response = client.GetAsync(url).Result;
					text = response.Content.ReadAsStringAsync().Result;
					if (response.IsSuccessStatusCode) texture = new Texture2D();
					else error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			} catch (AggregateException e) {
				error = e.InnerException.Message;
			}
		}

		public static string EscapeURL(string s) {
			return Uri.EscapeDataString(s);
		}
	}

	public static class GUI {
		public static GUISkin skin;
		public static Color color;
		// The label of the button that the host has clicked.
		public static string clicked;

		public static void DrawTexture(Rect position, Texture2D image) {
			Console.WriteLine("DrawTexture " + position);
		}

		public static void Box(Rect position, string text) {
			Console.WriteLine("Box " + position + " " + color + " " + text.Replace("\n", " "));
		}

		public static bool Button(Rect position, string text) {
			Console.WriteLine("Button " + position + " " + text);
			return text == clicked;
		}

		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, bool alwaysShowHorizontal, bool alwaysShowVertical) {
			return scrollPosition;
		}

		public static void EndScrollView() {
		}
	}

	public struct Rect {
		string text;

		public Rect(float x, float y, float width, float height) {
			text = "(" + x + ", " + y + ", " + width + ", " + height + ")";
		}

		public override string ToString() {
			return text;
		}
	}

	public enum Color { white, green }

	public struct Vector2 {
		public static Vector2 zero;
	}

	public class Texture2D {
	}

	public class GUISkin {
	}

	public static class Screen {
		public static int width = 800, height = 600;
	}

	public static class Debug {
		public static void Log(object message) {
			Console.WriteLine(message);
		}
	}

	public static class Application {
		public static void LoadLevel(int index) {
			Console.WriteLine("LoadLevel " + index);
		}
	}
}
