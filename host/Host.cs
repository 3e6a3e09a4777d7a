/*
 * Drives the game from text commands: start hands build to the engine as its scene factory, asks
 * for the Menu scene and runs one frame so that scene gets built. Main then reads lines until
 * input ends, a line is "quit", or Engine.running turns false. run turns each space-split line
 * into simulated input followed by one frame. build starts a fresh object list for each scene,
 * always opening with the three audio objects.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Host
{
	static List<GameObject> objects;

	public static void Main ()
	{
		start ();
		string line;
		while (Engine.running && (line = Console.ReadLine ()) != null && line != "quit")
			run (line.Split (' '));
	}

	public static void start ()
	{
		Engine.build = build;
		Application.LoadLevel ("Menu");
		Engine.frame ();
	}

	public static void run (params string[] command)
	{
		string name = command.Length > 1 ? command [1] : null;
		switch (command [0]) {
		case "click":
			// Click and drag return here because a frame with a target already runs the full
			// update pass, and falling through would add a second frame.
			Engine.frame (name, "OnMouseDown", "OnMouseUpAsButton");
			return;
		case "drag":
			MUIComponent ui = GameObject.Find (name)?.GetComponent<MUIComponent> ();
			if (ui != null)
				Input.mousePosition.x = ui.x + (float.Parse (command [2]) - 0.5f) * ui.width;
			Engine.frame (name, "OnMouseDrag");
			return;
		case "back":
			// The engine clears this flag after its update pass, so the back key is seen during
			// exactly one frame.
			Input.escape = true;
			break;
		case "wait":
			// Rounds seconds to tenths and runs one frame fewer here, since the final frame below
			// completes the count: "wait 2.8" gives 27 plus 1 frames, and "wait 0" still runs one.
			for (int i = (int)(float.Parse (name) * 10 + 0.5f); i > 1; i--)
				Engine.frame ();
			break;
		case "show":
			show ();
			break;
		}
		Engine.frame ();
	}

	static void show ()
	{
		foreach (GameObject go in Engine.objects.FindAll (g => g.activeSelf)) {
			string line = go.name + " at " + go.transform.position.x + " " + go.transform.position.y;
			foreach (Component c in go.components) {
				if (c is SpriteRenderer r)
					line += " sprite " + r.sprite?.name + " " + r.sprite?.rect.height + "px alpha " + r.color.a + (r.enabled ? "" : " hidden");
				if (c is TextMesh t)
					line += " text " + t.text;
				if (c is MSlider slider)
					line += " value " + slider.value;
				if (c is PlayerScript pet)
					line += " mood " + pet.mood + " demand " + pet.demand + " action " + pet.action;
				if (c is AudioSource sound)
					line += " volume " + sound.volume;
			}
			Console.WriteLine (line);
		}
	}

	static Sprite sprite (string name, float height = 100) => Sprite.Create (new Texture2D { name = name }, new Rect (0, 0, 100, height), new Vector2 (0.5f, 0.5f));

	static GameObject add (string name)
	{
		GameObject go = new GameObject (name);
		objects.Add (go);
		return go;
	}

	static GameObject panel (GameObject go, float height = 100)
	{
		// The engine delivers click messages only to an object with an enabled Collider2D.
		go.AddComponent<SpriteRenderer> ().sprite = sprite (go.name, height);
		go.AddComponent<Collider2D> ();
		return go;
	}

	static T ui<T> (string name) where T : MUIComponent, new() => panel (add (name)).AddComponent<T> ();

	static List<GameObject> build (string scene)
	{
		objects = new List<GameObject> ();
		foreach (string name in new[] { "UpSnd", "DownSnd", "Music" })
			add (name).AddComponent<AudioSource> ();
		objects [0].AddComponent<MSound> ();
		objects [1].AddComponent<MSound> ();
		objects [2].AddComponent<MMusic> ();
		if (scene == "Menu") {
			ui<MButton> ("PlayBtn");
			ui<MButton> ("SettingsBtn");
			add ("Menu").AddComponent<Menu> ();
		} else if (scene == "Settings") {
			foreach (string name in new[] { "SoundBtn", "MusicBtn", "BackBtn" })
				ui<MButton> (name);
			ui<MSlider> ("SoundSlider");
			ui<MSlider> ("MusicSlider");
			Settings settings = add ("Settings").AddComponent<Settings> ();
			settings.Title = ui<MLabel> ("Title").gameObject;
			settings.Title.AddComponent<TextMesh> ();
			settings.sndBtnSprites = new[] { sprite ("sound"), sprite ("soundMuted") };
			settings.mscBtnSprites = new[] { sprite ("music"), sprite ("musicMuted") };
		} else if (scene == "Game") {
			panel (add ("Mood"), 200).AddComponent<MUIComponent> ();
			ui<MButton> ("PauseBtn");
			foreach (string name in new[] { "FoodButton", "Apple", "Hleb", "Konfeta", "GameButton", "AidButton", "CrapButton", "SleepButton" })
				ui<MButtonGame> (name);
			panel (add ("Shpritz")).AddComponent<MShpritz> ();
			GameObject pet = panel (add ("Player"));
			Game game = add ("Game").AddComponent<Game> ();
			game.player = pet.AddComponent<PlayerScript> ();
			game.player.sprites = new[] { sprite ("calm"), sprite ("hungry"), sprite ("dirty"), sprite ("ill"), sprite ("sleepy"), sprite ("dead") };
			// This object is not added to the list, so it gets no Awake, Start or Update and Find
			// cannot reach it.
			game.pause = panel (new GameObject ("Pause"));
			game.pause.AddComponent<MPause> ();
			game.finish = panel (add ("Finish"));
			game.finish.AddComponent<TextMesh> ();
			game.finish.AddComponent<MFinish> ().label = game.finish.AddComponent<MLabel> ();
			// It starts inactive, so it is hidden from Find, updates and clicks.
			game.finish.SetActive (false);
		}
		return objects;
	}
}
