using UnityEngine;

// The game's menu script: holds the signed-in player's Facebook id, string.Empty while nobody has signed in.
public class Main : MonoBehaviour {
	public static string MiId = string.Empty;
}
