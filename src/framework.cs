/*
 * Game-side framework: MApplication is a shared singleton that holds the profile and the world
 * rectangle, which MScene.Start computes before calling a scene's InitGui. UI components wrap a
 * SpriteRenderer and transform, converting sprite pixels to world units at 100 per unit and
 * turning mouse messages into callbacks. Time.timeScale doubles as the pause switch: MPause sets
 * it to 0, LoadScene restores it, and MButtonGame and PlayerScript do nothing while it is 0.
 * PlayerScript raises timed demands, lowers mood while one is open and reports the outcome to the
 * object named Game.
 */
using System.Collections.Generic;
using UnityEngine;

public class MProfile
{
	public float mood = 0.5f;
	public float soundVolume = 1;
	public float musicVolume = 1;
}

public class MApplication
{
	public static MApplication instance = new MApplication ();
	public MProfile profile = new MProfile ();
	public Rect worldGameArea;

	public void LoadScene (string name)
	{
		// Resetting time and the pause flag first keeps a scene that was left while paused from
		// starting frozen.
		Time.timeScale = 1;
		MPause.shown = false;
		Application.LoadLevel (name);
	}
}

public static class MBuildParams
{
	public static bool _loaded;
	public static string payment;
	public static string[] language;
}

public class Localization
{
	public static Localization instance = new Localization ();
	public string lang = "EN";
	static Dictionary<string, string> texts = new Dictionary<string, string> {
		{ "setting", "Settings" },
		{ "goodjob", "Good job!" },
		{ "proigrish", "You lost" }
	};

	/// <summary>
	/// A key that is not in the table throws KeyNotFoundException.
	/// </summary>
	public static string getText (string key) => texts [key];
}

public class MScene : MonoBehaviour
{
	void Start ()
	{
		resize ();
		InitGui ();
	}

	void Update ()
	{
		if (Input.GetKeyDown (KeyCode.Escape))
			OnBackClick ();
	}

	public void resize ()
	{
		// The world is 10 units high, and its width follows the aspect ratio: 800 by 480 gives
		// 16.67, so the area spans -8.33 to 8.33 and -5 to 5.
		float width = 10f * Screen.width / Screen.height;
		MApplication.instance.worldGameArea = new Rect (-width / 2, -5, width, 10);
	}

	protected virtual void InitGui ()
	{
	}

	protected virtual void OnBackClick ()
	{
	}

	public virtual void distribToLayer ()
	{
		foreach (MUIComponent c in FindObjectsOfType (typeof (MUIComponent)))
			c.GetComponent<Renderer> ().sortingLayerName = "front";
	}

	public MUIComponent getSprite (string name) => GameObject.Find (name).GetComponent<MUIComponent> ();

	public MButton getButton (string name) => GameObject.Find (name).GetComponent<MButton> ();

	public MButtonGame getButtonGame (string name) => GameObject.Find (name).GetComponent<MButtonGame> ();

	public MSlider getSlider (string name) => GameObject.Find (name).GetComponent<MSlider> ();

	public MSound getSound (string name) => GameObject.Find (name).GetComponent<MSound> ();
}

public class MUIComponent : MonoBehaviour
{
	public float x {
		get => transform.position.x;
		set => transform.position.x = value;
	}

	public float y {
		get => transform.position.y;
		set => transform.position.y = value;
	}

	public float width => GetComponent<SpriteRenderer> ().sprite.rect.width / 100;

	public float height => GetComponent<SpriteRenderer> ().sprite.rect.height / 100;

	public float alpha {
		get => GetComponent<SpriteRenderer> ().color.a;
		set => GetComponent<SpriteRenderer> ().color.a = value;
	}
}

public class MButton : MUIComponent
{
	public System.Action<MButton> onDown;
	public System.Action<MButton> onClick;

	void OnMouseDown () => onDown?.Invoke (this);

	void OnMouseUpAsButton () => onClick?.Invoke (this);
}

public class MButtonGame : MUIComponent
{
	public System.Action<MButtonGame> onDown;
	public System.Action<MButtonGame> onClick;

	void OnMouseDown ()
	{
		// Presses are ignored while the button is hidden at alpha 0 or the game is paused.
		if (alpha > 0 && Time.timeScale > 0)
			onDown?.Invoke (this);
	}

	void OnMouseUpAsButton ()
	{
		if (alpha > 0 && Time.timeScale > 0)
			onClick?.Invoke (this);
	}
}

public class MSlider : MUIComponent
{
	public float value;
	public System.Action<MSlider> onUpdate;

	void OnMouseDrag ()
	{
		// This is the fraction of the way across the slider, clamped: a mouse at x minus half the
		// width gives 0, and a mouse at x gives 0.5. onUpdate must be set before any drag.
		value = Mathf.Clamp01 ((Input.mousePosition.x - x) / width + 0.5f);
		onUpdate (this);
	}
}

public class MLabel : MUIComponent
{
	public string text {
		set => GetComponent<TextMesh> ().text = value;
	}
}

public class MSound : MonoBehaviour
{
	public static float volume = 1;

	public void play ()
	{
		AudioSource source = GetComponent<AudioSource> ();
		source.volume = volume;
		source.Play ();
	}
}

public class MMusic : MonoBehaviour
{
	public static float volume = 1;

	void Update () => GetComponent<AudioSource> ().volume = volume;
}

public class MShpritz : MonoBehaviour
{
	public void setEnable (bool enable) => GetComponent<Renderer> ().enabled = enable;
}

public class MPause : MonoBehaviour
{
	public static bool shown;

	void Start ()
	{
		shown = true;
		Time.timeScale = 0;
	}

	void OnMouseUpAsButton ()
	{
		shown = false;
		Time.timeScale = 1;
		Destroy (gameObject);
	}
}

public class MFinish : MonoBehaviour
{
	public MLabel label;

	void OnMouseUpAsButton ()
	{
		GameObject.Find ("Player").GetComponent<PlayerScript> ().mood = new MProfile ().mood;
		MApplication.instance.LoadScene ("Menu");
	}
}

public class PlayerScript : MonoBehaviour
{
	/// <summary>
	/// Demands run from 1 to 4, with 0 for none; KILL also indexes the dead sprite, so sprites
	/// needs six entries.
	/// </summary>
	public const int DEMAND_1 = 1, DEMAND_2 = 2, DEMAND_3 = 3, DEMAND_4 = 4, KILL = 5;
	public int demand;
	public int action;
	public Sprite[] sprites;
	float calm;
	float _mood;

	public float mood {
		get => _mood;
		// Clamping lets Update compare against exactly 0 and 1.
		set => _mood = Mathf.Clamp01 (value);
	}

	/// <summary>
	/// Succeeds only for the open demand while the pet is alive; act(0) with no open demand also
	/// succeeds and sets action to 0. Success restarts the calm timer and shows the syringe only
	/// for DEMAND_3.
	/// </summary>
	public bool act (int d)
	{
		if (action == KILL || d != demand)
			return false;
		action = d;
		demand = 0;
		calm = 0;
		syringe (d == DEMAND_3);
		return true;
	}

	void syringe (bool shown) => GameObject.Find ("Shpritz").GetComponent<MShpritz> ().setEnable (shown);

	void Update ()
	{
		if (Time.timeScale == 0 || action == KILL)
			return;
		// While a demand is open, mood falls 0.02 per second, so from 0.5 it reaches 0 after 25 s.
		// Otherwise, after 3 s of calm a demand from 1 to 4 is drawn, since Range excludes its
		// upper bound.
		if (demand != 0)
			mood -= 0.02f * Time.deltaTime;
		else if ((calm += Time.deltaTime) >= 3) {
			demand = Random.Range (DEMAND_1, DEMAND_4 + 1);
			syringe (false);
		}
		if (mood == 0)
			action = KILL;
		GetComponent<SpriteRenderer> ().sprite = sprites [action == KILL ? KILL : demand];
		// After a loss, the early return stops repeats, but at full mood Complete is sent on every
		// unpaused frame.
		if (mood == 0 || mood == 1)
			GameObject.Find ("Game").SendMessage ("Complete", mood == 1);
	}
}
