using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using  System.Collections.Generic;
using  CodeStage.AntiCheat.ObscuredTypes;
using System;

public class Shop : MonoBehaviour {
	/// <summary>
	/// These markers follow "?" in the "Parm3" string. Only an exact match with closed locks a
	/// character. Any other value counts as opened.
	/// </summary>
	private const string opened = ".----"; //персонаж открыт. метка для Префс
	private const string closed = "-----"; // персонаж закрыт. метка для Префс
	public Material closedMaterial;
	public GameObject shopCamera;
	public Camera mainCamera;
	
	public GameObject buyButton; // кнопка покупки перонажа 
	public GameObject selectButton; // кнопка выбор персонажа
	public GameObject characterPrice;  // отображение цены персонажа 
	public Text characterName; // отображения имени выбранного персонажа 
	public GameObject buyText; // отображается если можно купить персонажа
	public GameObject priceImage; //eggplant image -отображается если можно купить персонажа

	public SettingsScript settingsScript; 

	private CharactersScript charactersScript;// контроллер выбранного персонажа. местоположение реализовано в Camera>CharactersScript.cs
	private Transform respawnPointTransform; // местоположение персонажа в магазине 

	/// <summary>
	/// Keyed by character tag. SortedList keeps the keys in order, so the saved string lists tags
	/// in that order.
	/// </summary>
	private SortedList identificationList = new SortedList(); // список всех персонажей + признак открыт или нет 
	private SortedList allCharacters; // список всех персонажей (gameobject) доступных для покупки это персонаж+таг 
	private GameObject character; // текущий персонаж, что отображается в магазине 
	private MoneyHandler moneyHandler; // контроллер монет 
	private string openedCharacters; // строка, в которой хранится идентификация: закрыт или нет по каждому персонажу 
	private int characterCost; // цена текущего персонажа 
	private Text price; // текст цены персонажа 
	private LanguageManager languageManager; // контроллер отображения языкового пакета 
	private AchivementScript achivementScript; // контроллер Google Achiviment 
	
	// вызывается с UI 	
	// активировать/ деактивировать магазин
	public void ActivateShop(bool _activate){
		// The preview is destroyed on both opening and closing, so none is left behind.
		if (character != null) {
			Destroy(character);
		}
		if(_activate){
			
			GameObject startGameBlock = GameObject.FindGameObjectWithTag ("StartGame");
			if(startGameBlock){
				achivementScript = startGameBlock.GetComponent<AchivementScript>();//Get achivement controller
			}
			
			charactersScript = mainCamera.GetComponent<CharactersScript> (); //получить контроллер / местоположение персонажа
			languageManager = mainCamera.GetComponent<LanguageManager> ();
			allCharacters = charactersScript.GetCharacterList (); // получить список всех персонажей, где содержится сам персонаж и его признак + локализация
			respawnPointTransform = GameObject.FindGameObjectWithTag ("ShopCharactersRespawn").transform; //получить местоположение перонажа. В текущей сцене должно быть куда вывести персонажа 
			moneyHandler = GameObject.FindGameObjectWithTag ("Money").GetComponent<MoneyHandler>(); // контроллер монет 
			price = characterPrice.GetComponent<Text> (); //превратить цену текущего персонажа в текст  
			BuildIdentificationList (); // получить список признаков
			SelectCharacter (charactersScript.CurrentCharacter); // получить и обработать текущего персонажа 
			
			// Audio is paused here and restored through SettingsScript on close, so the saved
			// sound choice applies again.
			AudioListener.pause = true; // выключить аудио в магазине 
		}else
		{
			settingsScript.EnableSound (); // включить аудио 
		}
		// Only one camera renders at a time.
		mainCamera.enabled = !_activate; // переключить камеры 
		shopCamera.SetActive (_activate);
	}
	
	public void SelectCharacter(string _characterTag){
		// _characterTag must be a key of allCharacters.
		GameObject newCharacter = (GameObject)allCharacters [_characterTag]; // получить модель по тагу
		
		// если объект уже на сцене, то уничтожить его
		if (character != null) {
			Destroy (character);
		}
		character = Instantiate (newCharacter, respawnPointTransform.position, newCharacter.transform.rotation) as GameObject; // вывести на сцену выбранный персонаж с анимацией вращения
		
		// Gravity is off so the spinning preview stays at the respawn point.
		character.GetComponent<Rigidbody> ().useGravity = false; // отменить гравитацию для того чтобы его нельзя было толкнуть в магазине
		character.GetComponent<RotationScript> ().rotate = true; // включить вращение персонажа 
		
		// узнать цену персонажа 
		characterCost = character.GetComponent<CharacterLogistic> ().characterCost;
		
		// получить название персонажа и вывести на экран магазина 
		string characterNameVal = languageManager.getCharacterName (character.tag);
		// An empty localized name leaves the previous label in place.
		if (characterNameVal != string.Empty) {
			characterName.text = characterNameVal;
		}

		// если список личей содержит текущий персонаж, то отобразить все его кнопки 
		if (identificationList.Contains(_characterTag)) 
		{
			string identification = (string)identificationList [_characterTag]; // определитель open или close
			if (identification == closed) {
				CloseCharacter (character); //закрыть перонаж 
				buyButton.SetActive (true);
				selectButton.SetActive (false);
				characterPrice.SetActive (true);
				buyText.SetActive (true);
				priceImage.SetActive(true);
				price.text = characterCost.ToString(); //показать цену персонажа 
			} else {
				buyButton.SetActive (false);
				selectButton.SetActive (true);
				characterPrice.SetActive (false);
				buyText.SetActive (false);
				priceImage.SetActive(false);
			}
		} else {
			// такого персонажа нет
			identificationList.Add (character.tag, closed); // добавить в список новый персонаж как закрытый
			
			RebuildOpenedCharactersStr (); // привести строку к типу, где будут сохранены все записи и вызвать Save() 
			
			CloseCharacter (character);
			buyButton.SetActive (true);
			selectButton.SetActive (false);
			characterPrice.SetActive (true);
			buyText.SetActive (true);
			priceImage.SetActive(true);
			price.text = characterCost.ToString();
		}
	}

	// начислить купленные монеты 
	public void BuyMoney(int qty){
		moneyHandler.IncreaseMoney (qty, true);
	}
	
	// получить текущие записи в формате : character?close 
	string BuildDefaultStr(){
		string newStr = string.Empty;
		for(int i = 0; i < allCharacters.Count; i++){
			GameObject listedCharacter = (GameObject) allCharacters.GetByIndex(i);

			// cоздать строковую запись 
			if(listedCharacter.CompareTag("Robomorpher")){
				// Robomorpher is the only character open by default. For example, tags A and B
				// give "A?-----&B?-----&".
				newStr = newStr + listedCharacter.tag + "?"+ opened +"&"; 
			}else {
				newStr = newStr + listedCharacter.tag + "?"+ closed +"&";
			}
		}
		return newStr;
	}

	// сканирование списка персонажей (SortedList) список в котором находятся все персонажи доступные для покупки
	void BuildIdentificationList(){
		// Built only once per Shop instance. Later activations reuse the list.
		if(identificationList.Count==0){ // если список пуст (scan 1 раз) 
			// если сохраненная запись существует
			if (ObscuredPrefs.HasKey ("Parm3")) {
				openedCharacters = ObscuredPrefs.GetString ("Parm3");
			} else {
				openedCharacters = BuildDefaultStr();
			}

			// списиок id type: character?close&let?open
			// преобразовать строковый список в список свойств 
			string[] entries = openedCharacters.Split (new string[]{"&"}, StringSplitOptions.RemoveEmptyEntries);

			//проанализировать каждый идентификатор на открыт или нет
			foreach(string str in entries){
				// Each entry must contain "?", since IndexOf returns -1 otherwise and Substring
				// throws. A duplicated tag makes Add throw.
				int index = str.IndexOf("?");

				// добавить в список: перонаж открыт или нет 
				identificationList.Add(str.Substring(0, index), str.Substring(index+1));
			}
		}
	}

	// закрыть перонаж, покрыть невидимым мат., сделать силуэтом 
	void CloseCharacter(GameObject _character){
		// сделать персонажа невидимым 
		Renderer[] renderers = _character.GetComponentsInChildren<Renderer> ();
		foreach (Renderer render in renderers) {
			// Only the preview copy gets the silhouette material. The prefab in allCharacters
			// keeps its own.
			render.material = closedMaterial;
		}
	}

	// Купить персонажа . купить - изменить статус в списке 
	public void ByCharacter(){
		// With too few coins nothing happens and the character stays closed.
		if (moneyHandler.GetMoneyVal () >= characterCost) {
			identificationList.Remove (character.tag); // удалить из списка 
			// Remove comes before Add because SortedList.Add throws on an existing key.
			identificationList.Add (character.tag, opened); //добавить в список 
			
			RebuildOpenedCharactersStr (); // обновить запись об открытых персонажей 
			// Re-spawning the preview restores its real materials and switches the buttons to
			// select.
			SelectCharacter (character.tag);
			moneyHandler.IncreaseMoney (characterCost, false); // уменьшить количество монет 
			
			ObscuredPrefs.SetString ("Parm3", openedCharacters); 
			ObscuredPrefs.Save (); 

			if (achivementScript != null) {
				achivementScript.CheckNumberOfOpenCharacter(identificationList);
			}
		}
	}
	// обновить запись об открытых и закрытых персонажах 
	void RebuildOpenedCharactersStr(){
		string str = string.Empty;
		
		// добавить новую запись и обновить prefs
		for(int i=0;i<identificationList.Count;i++){
			// For example, tags A open and B closed give "A?.----&B?-----&".
			str = str + identificationList.GetKey(i) +"?" + identificationList.GetByIndex(i) +"&";
		}
		openedCharacters = str;
		ObscuredPrefs.SetString ("Parm3", openedCharacters);
		ObscuredPrefs.Save (); 
	}
	
	//начать игру, сохранить выбранного персонажа и перейти к Level1
	public void StartLevel(){
		settingsScript.EnableSound();
		
		// Saves the tag of the character currently shown in the shop.
		ObscuredPrefs.SetString ("Parm4", character.tag);
		ObscuredPrefs.Save ();
		
		Application.LoadLevel ("Level1");
	}
}
