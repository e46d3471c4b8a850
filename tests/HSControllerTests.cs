using System;
using System.IO;
using UnityEngine;
using Xunit;

// One class, so that the tests, which share the console and the engine's statics, run one at a time.
public class HSControllerTests {
	/// <summary>
	/// xUnit builds a new instance for each test, so this writer holds only that test's output.
	/// </summary>
	StringWriter output = new StringWriter();

	public HSControllerTests() {
		Console.SetOut(output);
	}

	[Fact]
	public void Md5SumIsTheLowerCaseHexMd5() {
		Assert.Equal("900150983cd24fb0d6963f7d28e17f72", new HSController().Md5Sum("abc"));
	}

	[Fact]
	public void MenuLoadsLevel0WhenClicked() {
		GUI.clicked = "Menu";
		new HSController().SendMessage("OnGUI");
		Assert.Contains("LoadLevel 0", output.ToString());
	}

	[Fact]
	public void TableListsPostedScoresBestFirstWithTheSignedInPlayerInGreen() {
		// Player 2 is signed in and the triples post Ann 30, Bob 50 and Cy 10, so Bob, with 50, is
		// expected first at y 10 and in green.
		Program.Main(new[] { "2", "1", "Ann", "30", "2", "Bob", "50", "3", "Cy", "10" });
		string shown = output.ToString();
		Assert.Contains("done", shown);
		Assert.Contains("Box (55, 10, 590, 50) green 1  Bob \n", shown);
		Assert.Contains("Box (55, 60, 590, 50) white 2  Ann \n", shown);
		Assert.Contains("Box (645, 110, 80, 50) white 10\n", shown);
		Assert.Contains("Box (0, 440, 800, 80) white 1 -  Bob  - 50\n", shown);
	}

	[Fact]
	public void NobodySignedInSaysNoInternet() {
		Program.Main(new[] { "", "1", "Ann", "30" });
		Assert.Contains("No Internet", output.ToString());
	}

	[Fact]
	public void UnreachableScoresServerLeavesConnecting() {
		Program.Run(new HSController { highscoreURL = "http://localhost:1/" });
		Assert.Contains("There was an error getting the high score", output.ToString());
		Assert.Contains("Conect...", output.ToString());
	}

	[Fact]
	public void ScorePostedToUnreachableServerPrintsError() {
		HSController hs = new HSController { addScoreURL = "http://localhost:1/?" };
		hs.StartCoroutine(hs.PostScores("1", 10));
		// One Step resumes the coroutine once, after which the posting error is expected in the
		// output.
		hs.Step();
		Assert.Contains("There was an error posting the high score", output.ToString());
	}
}
