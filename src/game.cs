/*
 * Runs the main care screen: InitGui wires need buttons to the player and a mood gauge, and Update
 * redraws that gauge every frame. Each need button asks player.act for its demand and, when that
 * returns true, raises mood by 0.1 through addMood, which writes the profile first and then copies
 * that value to the player. Update copies the player's mood back into the profile each frame, so
 * the two stay equal. Pause comes from the pause button or the Escape key, and Complete freezes
 * time and shows the finish panel.
 */
using UnityEngine;

public class Game : MScene
{
	public GameObject pause;
	public GameObject finish;
	public PlayerScript player;

	private float fillWidth;
	private float fillHeight;
	public SpriteRenderer fill;
	private Sprite fillSprite;

	private GameObject overlay;

	private void addMood (float value)
	{
		MApplication.instance.profile.mood += value;
		player.mood = MApplication.instance.profile.mood;
	}

	protected override void InitGui ()
	{
		GameObject.Find ("Shpritz").GetComponent<MShpritz> ().setEnable (false);

		// Places the mood gauge one sprite width in from the left edge of the world area and half
		// its height below the top.
		getSprite ("Mood").x = MApplication.instance.worldGameArea.xMin + getSprite ("Mood").width;
		getSprite ("Mood").y = MApplication.instance.worldGameArea.yMax - getSprite ("Mood").height / 2;

		player.mood = MApplication.instance.profile.mood;
		fill = getSprite ("Mood").GetComponent<SpriteRenderer> ();
		// The full sprite size is captured once here, before Update starts replacing fill.sprite
		// with cropped copies, so every crop is measured against the original size.
		fillWidth = fill.sprite.rect.width;
		fillHeight = fill.sprite.rect.height;

		getButton ("PauseBtn").onDown = delegate(MButton a) {
			getSound ("DownSnd").play ();
		};
		
		getButtonGame ("Apple").alpha = 0;
		getButtonGame ("Hleb").alpha = 0;
		getButtonGame ("Konfeta").alpha = 0;
		
		getButtonGame ("FoodButton").onDown = delegate(MButtonGame a) {
			getSound ("DownSnd").play ();
		};
		
		getButtonGame ("Apple").onDown = delegate(MButtonGame a) {
			getSound ("DownSnd").play ();
		};
		
		getButtonGame ("Apple").onClick = delegate(MButtonGame a) {
			getSound ("UpSnd").play ();
			if (player.act (PlayerScript.DEMAND_1)) {
				addMood (0.1f);
			}
			getButtonGame ("Apple").alpha = 0;
			getButtonGame ("Hleb").alpha = 0;
			getButtonGame ("Konfeta").alpha = 0;
		};
		
		getButtonGame ("GameButton").onClick = delegate(MButtonGame a) {
			getSound ("UpSnd").play ();
			
			if (player.action != PlayerScript.KILL) {
				// Integer Range excludes its upper bound, so i is 0 or 1 and each mini-game is
				// picked about half the time.
				int i = Random.Range (0, 2);
				if (i == 0) {
					MApplication.instance.LoadScene ("TicTacToe");
				} else {
					MApplication.instance.LoadScene ("Lovec");	
				}	
			}
		};
		
		getButtonGame ("Hleb").onDown = delegate(MButtonGame a) {
			getSound ("DownSnd").play ();
		};
		
		getButtonGame ("Hleb").onClick = delegate(MButtonGame a) {
			getSound ("UpSnd").play ();
			if (player.act (PlayerScript.DEMAND_1)) {
				addMood (0.1f);
			}
			getButtonGame ("Apple").alpha = 0;
			getButtonGame ("Hleb").alpha = 0;
			getButtonGame ("Konfeta").alpha = 0;
		};
		
		getButtonGame ("Konfeta").onDown = delegate(MButtonGame a) {
			getSound ("DownSnd").play ();
		};
		
		getButtonGame ("Konfeta").onClick = delegate(MButtonGame a) {
			getSound ("UpSnd").play ();
			if (player.act (PlayerScript.DEMAND_1)) {
				addMood (0.1f);
			}
			getButtonGame ("Apple").alpha = 0;
			getButtonGame ("Hleb").alpha = 0;
			getButtonGame ("Konfeta").alpha = 0;
		};
		
		getButtonGame ("FoodButton").onClick = delegate(MButtonGame a) {
			getSound ("UpSnd").play ();
			// Food choices appear only while the player's current demand is DEMAND_1; otherwise
			// the click just plays the sound.
			if (player.demand == PlayerScript.DEMAND_1) {
				getButtonGame ("Apple").alpha = 1f;
				getButtonGame ("Hleb").alpha = 1f;
				getButtonGame ("Konfeta").alpha = 1f;
			}
		};
		
		getButtonGame ("AidButton").onDown = delegate(MButtonGame a) {
			getSound ("DownSnd").play ();
		};
		
		getButtonGame ("AidButton").onClick = delegate(MButtonGame a) {
			getSound ("UpSnd").play ();
			if (player.act (PlayerScript.DEMAND_3)) {
				addMood (0.1f);
			}
		};

		getButtonGame ("CrapButton").onDown = delegate(MButtonGame a) {
			getSound ("DownSnd").play ();
		};
		
		getButtonGame ("CrapButton").onClick = delegate(MButtonGame a) {
			getSound ("UpSnd").play ();
			if (player.act (PlayerScript.DEMAND_2)) {
				addMood (0.1f);
			}
		};
		
		getButtonGame ("SleepButton").onDown = delegate(MButtonGame a) {
			getSound ("DownSnd").play ();
		};
		
		getButtonGame ("SleepButton").onClick = delegate(MButtonGame a) {
			getSound ("UpSnd").play ();
			if (player.act (PlayerScript.DEMAND_4)) {
				addMood (0.1f);
			}
		};

		getButton ("PauseBtn").onDown = delegate(MButton a) {
			getSound ("DownSnd").play ();
		};
		
		getButton ("PauseBtn").onClick = delegate(MButton a) {
			getSound ("UpSnd").play ();
			showPause ();
		};
		
		distribToLayer ();
	}

	void showPause ()
	{
		// Keeps a second pause overlay from being created while one is already shown.
		if (MPause.shown)
			return;

		overlay = Instantiate (pause) as GameObject;
	}

	public override void distribToLayer ()
	{
		// Every UI component found in the scene is moved to the back sorting layer, not just the
		// ones this screen wired.
		MUIComponent[] comp = FindObjectsOfType(typeof (MUIComponent)) as MUIComponent[];
		foreach (MUIComponent c in comp) {
			c.gameObject.GetComponent<Renderer>().sortingLayerName = "back";
		}
	}

	void Update(){
		// The crop height scales with mood; for example, mood 0.5 with a 200-pixel sprite gives a
		// 100-pixel-high rect starting at the texture origin.
		Rect fillRect = new Rect (0, 0, fillWidth, player.mood * fillHeight);
		// The sprite made on the previous frame is destroyed before the new one replaces it, so
		// cropped sprites do not pile up.
		Destroy (fillSprite);
		fillSprite = fill.sprite = Sprite.Create (fill.sprite.texture, fillRect, new Vector2 (0.5f, 0.5f));
		MApplication.instance.profile.mood = player.mood;
		if (Input.GetKeyDown (KeyCode.Escape)) {
			HandleBackbutton ();
		}
	}

	void Complete(bool won){
		MLabel lbl = finish.GetComponent<MFinish> ().label;
		if (won) {
			lbl.text= Localization.getText ("goodjob");
		} else {
			lbl.text= Localization.getText ("proigrish");
		}

		// A timescale of zero freezes scaled time while the finish panel is up.
		Time.timeScale =0;

		finish.SetActive (true);
		getButton ("PauseBtn").alpha = 0;
		// The pause button is hidden and its collider disabled so it can no longer be pressed over
		// the finish panel.
		getButton ("PauseBtn").GetComponent<Collider2D> ().enabled = false;
	}
	
	void HandleBackbutton ()
	{	
		showPause ();
	}
}
