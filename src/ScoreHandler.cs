using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class ScoreHandler : MonoBehaviour {
	
	private ObscuredLong scoreVal = 0; // текущий рекорд 
	private ObscuredLong recordSaved = 0; // сохраненный рекорд 
	private const string Record = "Top"; // ключ сохранения в Prefs 
	private GoogleServiceScript googleServiceScript; // контроллер сервиса Google 

	public UILabel scoreLabel; //  UILable контроллер рекорда игрока 
	public UILabel topScoreLabel; // UILable контроллер лучшего рекорда 
	
	void Start () {
		long leaderboardScore = 0;
		
		if (ObscuredPrefs.HasKey("Parm2"))
		{
			// The best score is stored as a string under "Parm2" and parsed back to long.
			recordSaved = long.Parse( ObscuredPrefs.GetString("Parm2"));
			leaderboardScore = recordSaved;
			topScoreLabel.text = "Top: "+ recordSaved.ToString();
		}else{
			topScoreLabel.text = "Top: "+ recordSaved.ToString();
		}

		GameObject startGameBlock = GameObject.FindGameObjectWithTag ("StartGame");
		if(startGameBlock != null){
			googleServiceScript = startGameBlock.GetComponent<GoogleServiceScript>();
			googleServiceScript.SendScore(leaderboardScore);
		}
	}

	// прибавить рекорд после выполнения выполняемого действия 
	public int IncreaseScore(int increment){
		scoreVal += increment;
		scoreLabel.text = scoreVal.ToString ();
		// Returns the increment unchanged so the caller can reuse the value.
		return increment;
	}

	// обновить рекорд и сохранить в Prefs 
	public void SaveRecord(){
		// Only a score above the best loaded in Start is sent and stored. recordSaved is not
		// updated here, so later calls still compare against the loaded value.
		if(recordSaved < scoreVal)
		{
			if(googleServiceScript!=null)
			{
				googleServiceScript.SendScore(scoreVal);
			}
			ObscuredPrefs.SetString("Parm2", scoreVal.ToString () );
			ObscuredPrefs.Save ();
		}
	}

	// вернуть текущий рекорд 
	public long getCurrentScore(){
		return scoreVal;
	}

	// вернуть лучший рекорд 
	public long getBestScore(){
		// Reads storage rather than recordSaved, so it reflects the last SaveRecord.
		return ObscuredPrefs.HasKey("Parm2") ? long.Parse( ObscuredPrefs.GetString ("Parm2") ) : 0;
	}
}
