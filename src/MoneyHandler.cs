using UnityEngine;
using EZObjectPools;
using CodeStage.AntiCheat.ObscuredTypes;


/// <summary>
/// Holds the coin balance, shows it on the UILabel on this object and saves it under "Parm1" after
/// every change.
/// </summary>
public class MoneyHandler : MonoBehaviour {

	public EZObjectPool moneyPool;
	public ObscuredInt moneyChanse = 92; // шанс появления монетки при уничтожении блока 
	public int incrementToAdmob = 20; // прирост монет после просмотра роликов 
	public int increaseFromQuestion = 20; // прирост монет после выполнения задания 

	private UILabel money; //UILable контроллер монет в игре 
	private ObscuredInt moneyVal = 0; // монеты в игре 
	private AdMobScript admobScript; // контроллер GoogleAdMob 


	void Awake () {
		moneyPool = GameObject.FindGameObjectWithTag ("MoneyPool").GetComponent<EZObjectPool>();
		
		GameObject startGameBlock = GameObject.FindGameObjectWithTag ("StartGame");
		if(startGameBlock != null){
			admobScript = startGameBlock.GetComponent<AdMobScript>();
			if(admobScript != null){
				// The ad controller gets this handler only when the StartGame object and its
				// AdMobScript both exist.
				admobScript.SetMoneyHandler(this);
			}
		}
	}

	void Start () {
		money = GetComponent<UILabel> ();

		if (ObscuredPrefs.HasKey("Parm1"))
		{
			moneyVal = ObscuredPrefs.GetInt("Parm1");
		
		}
		money.text = moneyVal.ToString ();
	}

	// начислить/списать деньги 
	// _increase - true прибыль, false спсание 
	public void IncreaseMoney(int increment, bool _increase = true){
		if(_increase){
			moneyVal += increment;
		}else{
			moneyVal -= increment;
		}

		money.text = moneyVal.ToString ();
		// The balance is saved on every change, so the label and stored value stay in step.
		// Spending is not checked here, so callers must compare against GetMoneyVal first, as Shop
		// does.
		ObscuredPrefs.SetInt("Parm1", moneyVal );
		ObscuredPrefs.Save ();
	}

	public void CreateMoney(Vector3 _position){
		// The integer Range gives 0..99, and a coin appears only when the roll is above
		// moneyChanse. With 92, rolls 93..99 give 7 coins in 100 blocks.
		if(Random.Range(0,100)>moneyChanse){
			GameObject go;
			moneyPool.TryGetNextObject(_position, Quaternion.Euler(0,0,0), out go);
		}
	}
	
	// возвращает сумму денег
	public int GetMoneyVal(){
		return moneyVal;
	}

	// прибавить монет после просмотра роликов 
	public void IncreaseValueFromAddMob(){
		IncreaseMoney (incrementToAdmob);
	}

	// прибавить монет после выполнения задания
	public void IncreaseValueFromQuestion(){
		IncreaseMoney (increaseFromQuestion);
	}
}
