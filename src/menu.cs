/*
 * Main menu: the Settings and Play buttons play a press sound on down and a release sound on
 * click, then open their scenes, and the back action quits the application after the base handler
 * runs.
 */
using UnityEngine;

public class Menu : MScene
{
	
	
	
	public GameObject Title;
	public GameObject Logo;
	public string stringToEdit;
	public GUISkin skin;
	
	
	protected override void InitGui ()
	{	
		base.InitGui ();
		Debug.Log (Localization.instance.lang);

		getButton("SettingsBtn").onClick = delegate(MButton a)
		{
			getSound("UpSnd").play();
			
			Application.LoadLevel("Settings");
		};
		
		getButton("SettingsBtn").onDown = delegate(MButton a)
		{
			getSound("DownSnd").play();
		};

		getButton("PlayBtn").onClick = delegate(MButton a)
		{
			getSound("UpSnd").play();

			MApplication.instance.LoadScene("Game");
		};
		
		getButton("PlayBtn").onDown = delegate(MButton a)
		{
			getSound("DownSnd").play();
		};
	}
	
	protected override void OnBackClick ()
	{
		base.OnBackClick ();
	
		Application.Quit ();
	}

}
