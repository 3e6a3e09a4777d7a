/*
 * Scenario tests drive Host.run with the same text commands as the console and check the printed
 * output and object state. xUnit runs the constructor before each test; it captures console
 * output, resets several statics and the engine's object list, and starts at the menu. run clears
 * the capture, so it returns only what its own commands print. Waits count in the stub's fixed 0.1
 * s frames.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class Scenes
{
	StringWriter output = new StringWriter ();

	public Scenes ()
	{
		Console.SetOut (output);
		MApplication.instance = new MApplication ();
		MSound.volume = MMusic.volume = 1;
		Engine.running = true;
		Engine.objects.Clear ();
		Host.start ();
	}

	string run (params string[] commands)
	{
		output.GetStringBuilder ().Clear ();
		foreach (string command in commands)
			Host.run (command.Split (' '));
		return output.ToString ();
	}

	static T get<T> (string name) => GameObject.Find (name).GetComponent<T> ();

	PlayerScript pet => get<PlayerScript> ("Player");

	[Theory]
	[InlineData ("click PlayBtn", "scene Game\n")]
	[InlineData ("click SettingsBtn", "scene Settings\n")]
	[InlineData ("back", "quit\n")]
	[InlineData ("click SettingsBtn,click BackBtn", "scene Menu\nEN\n")]
	[InlineData ("click SettingsBtn,back", "scene Menu\nEN\n")]
	public void eachWayOutLeadsWhereItSays (string commands, string end)
	{
		// Each row holds comma-separated commands, and only the tail of the output is checked;
		// only "back" from the menu stops the engine.
		Assert.EndsWith (end, run (commands.Split (',')));
		Assert.Equal (commands != "back", Engine.running);
	}

	[Fact]
	public void settingsShowsTitleAndDefaults ()
	{
		Assert.Contains ("text Settings\n", run ("click SettingsBtn", "show"));
		Assert.Equal (new[] { "EN" }, MBuildParams.language);
		Assert.Equal ("", MBuildParams.payment);
	}

	[Theory]
	[InlineData ("Sound", "UpSnd")]
	[InlineData ("Music", "Music")]
	public void toggleMutesThenRestores (string control, string source)
	{
		run ("click SettingsBtn", "click " + control + "Btn");
		Assert.Equal (control.ToLower () + "Muted", get<SpriteRenderer> (control + "Btn").sprite.name);
		Assert.Equal (0, get<MSlider> (control + "Slider").value);
		Assert.Equal (0, get<AudioSource> (source).volume);
		run ("click " + control + "Btn");
		Assert.Equal (1, get<AudioSource> (source).volume);
	}

	[Theory]
	[InlineData ("0.3", 0.3f, "music")]
	[InlineData ("-2", 0, "musicMuted")]
	[InlineData ("3", 1, "music")]
	public void sliderSetsMusicVolumeAndIcon (string at, float volume, string icon)
	{
		run ("click SettingsBtn", "drag MusicSlider " + at);
		Assert.Equal (volume, get<AudioSource> ("Music").volume, 3);
		Assert.Equal (icon, get<SpriteRenderer> ("MusicBtn").sprite.name);
	}

	[Fact]
	public void moodBarSitsTopLeftAndFollowsMood ()
	{
		run ("click PlayBtn");
		MUIComponent bar = get<MUIComponent> ("Mood");
		// With the 800 by 480 screen, the area's xMin is -8.33 and its yMax is 5, so the bar sits
		// at -7.33, 4.
		Assert.Equal (MApplication.instance.worldGameArea.xMin + 1, bar.x);
		Assert.Equal (MApplication.instance.worldGameArea.yMax - 1, bar.y);
		pet.mood = 0.25f;
		run ("wait 0");
		// 50 px is 200 px times mood 0.25, and "wait 0" ran exactly one frame to apply it.
		Assert.Equal (50, get<SpriteRenderer> ("Mood").sprite.rect.height);
		Assert.Equal (0.25f, MApplication.instance.profile.mood);
	}

	[Fact]
	public void petAsksAndMoodFallsWhileItWaits ()
	{
		// 2.8 s of calm stays under the 3 s before a demand; one more second passes that mark and
		// leaves frames with an open demand for mood to fall.
		run ("click PlayBtn", "wait 2.8");
		Assert.Equal (0, pet.demand);
		run ("wait 1");
		Assert.InRange (pet.demand, PlayerScript.DEMAND_1, PlayerScript.DEMAND_4);
		Assert.True (pet.mood < 0.5f);
	}

	[Fact]
	public void foodChoicesShowOnlyWhenHungry ()
	{
		run ("click PlayBtn");
		pet.demand = PlayerScript.DEMAND_2;
		run ("click FoodButton");
		Assert.Equal (0, get<MButtonGame> ("Apple").alpha);
		pet.demand = PlayerScript.DEMAND_1;
		run ("click Apple", "click FoodButton");
		Assert.Equal (1, get<MButtonGame> ("Konfeta").alpha);
		run ("click Hleb");
		Assert.Equal (0.6f, pet.mood, 1);
		Assert.Equal (0, get<MButtonGame> ("Konfeta").alpha);
	}

	[Theory]
	[InlineData ("AidButton", PlayerScript.DEMAND_3)]
	[InlineData ("CrapButton", PlayerScript.DEMAND_2)]
	[InlineData ("SleepButton", PlayerScript.DEMAND_4)]
	public void careAnswersOnlyItsOwnDemand (string button, int demand)
	{
		run ("click PlayBtn");
		// demand % 4 + 1 picks a different demand (3 to 4, 2 to 3, 4 to 1), so the first press
		// must change nothing.
		pet.demand = demand % 4 + 1;
		run ("click " + button);
		Assert.Equal (0.5f, pet.mood, 1);
		pet.demand = demand;
		run ("click " + button);
		Assert.Equal (0.6f, pet.mood, 1);
		Assert.Equal (demand == PlayerScript.DEMAND_3, get<Renderer> ("Shpritz").enabled);
	}

	[Fact]
	public void gameButtonOpensEitherMiniGameUntilThePetDies ()
	{
		string seen = "";
		// The mini-game is random, so thirty fresh Game scenes are tried; LoadScene plus "wait 0"
		// builds each one.
		for (int i = 0; i < 30; i++) {
			MApplication.instance.LoadScene ("Game");
			seen += run ("wait 0", "click GameButton");
		}
		Assert.Contains ("scene TicTacToe", seen);
		Assert.Contains ("scene Lovec", seen);
		MApplication.instance.LoadScene ("Game");
		run ("wait 0");
		pet.action = PlayerScript.KILL;
		Assert.DoesNotContain ("scene", run ("click GameButton"));
	}

	[Theory]
	[InlineData ("click PauseBtn")]
	[InlineData ("back")]
	public void pauseFreezesOnceAndATapResumes (string press)
	{
		// Pressing twice checks that a second press adds no second Pause; "wait 4" comes first so
		// that a demand is open and mood would fall.
		run ("click PlayBtn", "wait 4", press, press);
		Assert.Single (Engine.objects, o => o.name == "Pause");
		float mood = pet.mood;
		// While paused, neither waiting nor the food button prints anything or changes mood.
		Assert.Equal ("", run ("wait 1", "click FoodButton"));
		Assert.Equal (mood, pet.mood);
		run ("click Pause", "wait 1");
		Assert.NotEqual (mood, pet.mood);
	}

	[Fact]
	public void petDiesAndTheFinishPanelLeadsToANewPet ()
	{
		// These are 300 frames: the first demand comes at 3 s, and mood falls from 0.5 at 0.02 per
		// second, reaching 0 before 30 s.
		run ("click PlayBtn", "wait 30");
		Assert.Equal ("You lost", get<TextMesh> ("Finish").text);
		Assert.False (pet.act (pet.demand));
		Assert.Contains ("nothing to press at PauseBtn", run ("click PauseBtn"));
		Assert.EndsWith ("scene Menu\nEN\n", run ("click Finish"));
		run ("click PlayBtn");
		Assert.Equal (0.5f, pet.mood);
	}

	[Fact]
	public void fullMoodWinsAndStaysAtOne ()
	{
		run ("click PlayBtn");
		// 0.95 plus about 0.1 from answering the demand clamps to 1, which wins.
		pet.mood = 0.95f;
		pet.demand = PlayerScript.DEMAND_4;
		run ("wait 0", "click SleepButton");
		Assert.Equal (1, pet.mood);
		Assert.Equal ("Good job!", get<TextMesh> ("Finish").text);
	}
}
