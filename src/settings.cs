/*
 * Sound and music settings screen: each volume has a toggle button and a slider that are kept in
 * step, and every change writes both the live volume and the profile. Each button shows the second
 * sprite of its pair when its volume is zero and the first otherwise.
 */
using UnityEngine;

public class Settings : MScene
{
	
	 
	
	public GameObject Title;
	
	public Sprite[] sndBtnSprites;
	public Sprite[] mscBtnSprites;
	
	private void Awake(){
		// When build parameters were not loaded, this falls back to an empty payment setting and
		// English as the only language.
		if (!MBuildParams._loaded) {
			MBuildParams.payment = "";
			MBuildParams.language = new string[1];
			MBuildParams.language[0] = "EN";
		}
	}
	
	private void Start(){
		resize ();
		InitGui ();
	}
	
	private void InitGui ()
	{
		base.InitGui ();
		
		
		MButton sbtn = getButton("SoundBtn");
		MButton mbtn = getButton("MusicBtn");
		MSlider mslider = getSlider("MusicSlider");
		MSlider sslider = getSlider("SoundSlider");
		
		sbtn.GetComponent<SpriteRenderer>().sprite = MSound.volume == 0 ? sndBtnSprites[1] : sndBtnSprites[0];
		mbtn.GetComponent<SpriteRenderer>().sprite = MMusic.volume == 0 ? mscBtnSprites[1] : mscBtnSprites[0];
		mslider.value = MMusic.volume;
		sslider.value = MSound.volume;
		
		sbtn.onClick = delegate(MButton a)
		{
			// The toggle is all or nothing: any non-zero volume, such as 0.3, becomes 0, and 0
			// becomes 1; the slider is then moved to match.
			float f = MSound.volume == 0 ? 1 : 0;
			MApplication.instance.profile.soundVolume = f;
			MSound.volume = f;
			sbtn.GetComponent<SpriteRenderer>().sprite = MSound.volume == 0 ? sndBtnSprites[1] : sndBtnSprites[0];
			sslider.value = MSound.volume;
			
			getSound("UpSnd").play();
		};
		
		sbtn.onDown = delegate(MButton a)
		{
			getSound("DownSnd").play();
		};
		
		
		mbtn.onClick = delegate(MButton a)
		{
			float f = MMusic.volume == 0 ? 1 : 0;
			
			MApplication.instance.profile.musicVolume = f;
			MMusic.volume = f;
			mbtn.GetComponent<SpriteRenderer>().sprite = MMusic.volume == 0 ? mscBtnSprites[1] : mscBtnSprites[0];
			mslider.value = MMusic.volume;
			
			getSound("UpSnd").play();
		};
		
		mbtn.onDown = delegate(MButton a)
		{
			getSound("DownSnd").play();
		};
		
		
		
		getButton("BackBtn").onClick = delegate(MButton a)
		{
			getSound("UpSnd").play();
			Application.LoadLevel("Menu");
		};
		
		getButton("BackBtn").onDown = delegate(MButton a)
		{
			getSound("DownSnd").play();

		};
		
		mslider.onUpdate = delegate(MSlider a){

			// Slider moves set the volume directly, and the button switches to its muted sprite
			// only when the value is exactly 0.
			float f = mslider.value;
			MApplication.instance.profile.musicVolume = f;
			MMusic.volume = f;
			mbtn.GetComponent<SpriteRenderer>().sprite = MMusic.volume == 0 ? mscBtnSprites[1] : mscBtnSprites[0];
		};

		sslider.onUpdate = delegate(MSlider a){

			float f = sslider.value;
			MApplication.instance.profile.soundVolume = f;
			MSound.volume = f;
			sbtn.GetComponent<SpriteRenderer>().sprite = MSound.volume == 0 ? sndBtnSprites[1] : sndBtnSprites[0];
		};

		
		Title.GetComponent<MLabel>().text = Localization.getText("setting"); 
		
		
		distribToLayer();

	}
	
	protected override void OnBackClick ()
	{
		base.OnBackClick ();
		// The back key returns to the menu, the same as BackBtn.
		Application.LoadLevel("Menu");
	}

}
