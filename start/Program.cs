// The start: does the engine's part for the high-score screen. Usage: MYID [ID NAME SCORE]...
// Signs in MYID (an empty argument: nobody), posts each score through PostScores, runs the screen
// until no download is running, draws one frame, then clicks Menu and draws again.
using UnityEngine;

public static class Program {
	public static void Main(string[] args) {
		WebStandIn web = new WebStandIn();
		global::Main.MiId = args[0];
		HSController hs = new HSController { Bg = new Texture2D(), Ttl = new Texture2D() };
		for (int i = 1; i + 2 < args.Length; i += 3) {
			web.Names[args[i]] = args[i + 1];
			hs.StartCoroutine(hs.PostScores(args[i], int.Parse(args[i + 2])));
		}
		Run(hs);
	}

	public static void Run(HSController hs) {
		hs.SendMessage("Start");
		while (hs.Step()) { }
		hs.SendMessage("OnGUI");
		GUI.clicked = "Menu";
		hs.SendMessage("OnGUI");
	}
}
