/*
 * Reads the shadow, sound and language settings from ObscuredPrefs in Start and applies them to
 * the light tagged "Sun", the audio listener and the toggle images. Shadows and sound default to
 * on, and language defaults to the system language. SetSound and SetShadows handle both jobs: with
 * true they only apply the current flag, and with false they flip it and save it first.
 * SetLanguage saves its argument and reloads scene 0.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.UI;

// клас настроек, которые
// настройка качества графики и звука 
// используется в  Settings(scene)
public class SettingsScript : MonoBehaviour {
	public Image soundImage;
	public Sprite soundOnSprite;
	public Sprite soundOffSprite;
	
	public Image shadowImage;
	public Sprite shadowOnSprite;
	public Sprite shadowOffSprite;

	private bool shadows = false; 
	private bool sound = false;
	private string language;
	private Light sun;

	void Awake () {
		QualitySettings.SetQualityLevel(3);
	}

	// Use this for initialization
	void Start () {
		sun = GameObject.FindGameObjectWithTag("Sun").GetComponent<Light>();

		if (ObscuredPrefs.HasKey ("Shadows")) {
			shadows = bool.Parse( ObscuredPrefs.GetString( "Shadows"));
		} else {
			shadows = true;
		}
		// Passing true applies the loaded value without flipping it or writing it back.
		SetShadows(true);

		if (ObscuredPrefs.HasKey("Sound")){
			sound = bool.Parse(ObscuredPrefs.GetString("Sound"));
		} else {
			sound = true;
		}
		SetSound (true);
		if (ObscuredPrefs.HasKey("Language")){
			language = ObscuredPrefs.GetString ("Language");
		} else{
			language = Application.systemLanguage.ToString();
		}
	}

	// установить язык 
	public void SetLanguage(string _language){
		language = _language;

		ObscuredPrefs.SetString("Language", _language);
		ObscuredPrefs.Save ();
		
		// Reloading scene 0 lets other scenes pick up the saved language.
		Application.LoadLevel(0);
	}

	// устновка звука 
	public void SetSound(bool _init){
		// For example, if sound is true, a UI press calls SetSound(false), which sets sound to
		// false, saves "False", pauses the listener and shows the off sprite.
		if(!_init){
			if(sound)
				sound = false;
			else
				sound = true;

			ObscuredPrefs.SetString("Sound", sound.ToString());
			ObscuredPrefs.Save();
		}
		EnableSound ();
		
		if(sound){
			soundImage.sprite = soundOnSprite;
		} else{
			soundImage.sprite = soundOffSprite;
		}
	}

	// устновка качества отображения теней 
	public void SetShadows(bool _init){
		if(!_init){
			if(shadows)
				shadows = false;
			else
				shadows = true;
			ObscuredPrefs.SetString("Shadows", shadows.ToString());
			ObscuredPrefs.Save();
		}
		if(shadows){
			sun.shadows =   LightShadows.Hard;
			shadowImage.sprite = shadowOnSprite;
		}else{
			sun.shadows =   LightShadows.None;
			shadowImage.sprite = shadowOffSprite;
		}
	}
	
	public string GetLanguage(){
		return language;
	}
	
	public void EnableSound(){
		// Pausing the listener silences all audio until sound is turned back on.
		AudioListener.pause = !sound;
		// MainScript mutes the game's music and effects unless these read 1.
		ObscuredPrefs.SetInt("BgmSetting", sound ? 1 : 0);
		ObscuredPrefs.SetInt("EffectSetting", sound ? 1 : 0);
	}
}
