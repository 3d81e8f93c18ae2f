/*
 * Keeps per-level progress in static arrays of 31 entries, indices 0 to 30, and saves or loads all
 * of them through PlayerPrefs using keys ending in the level index.
 */
using UnityEngine;

public class Data : MonoBehaviour {
	static public bool[] isLevelCleared = new bool[31];
	static public bool[] isLevelUnlocked = new bool[31];
	static public int[] levelStar = new int[31];

	// Use this for initialization
	void Start () {
	
	}

	/// <summary>
	/// curLevel outside 0 to 30 throws IndexOutOfRangeException. Only a higher star count replaces
	/// the stored one: a stored 3 stays when 2 is reported. Level 30 has no next level to unlock.
	/// </summary>
	static public void recordWinData(int curLevel, int starResult){
		isLevelCleared[curLevel] = true;

		//checker record star
		if(starResult > levelStar[curLevel]){
			levelStar[curLevel] = starResult;
		}

		if(curLevel < 30){
			//unlock next level
			isLevelUnlocked[curLevel+1] = true;
		}
		saveLevelData();
	}

	static public void saveLevelData(){
		for(int i = 0 ; i < 31 ; i++){
			PlayerPrefs.SetString("isLevelCleared_"+i, isLevelCleared[i].ToString());
			PlayerPrefs.SetString("isLevelUnlocked_"+i, isLevelUnlocked[i].ToString());
			PlayerPrefs.SetInt("levelStar_"+i, levelStar[i]);
		}
	}

	static public void loadLevelData(){
		for(int i = 0 ; i < 31 ; i++){
			string tempLevelCleared = PlayerPrefs.GetString("isLevelCleared_"+i);
			// Saved bools are stored as bool.ToString(), so only "True" matches. A missing key
			// reads as an empty string, which gives false, and a missing star count reads as 0.
			if(tempLevelCleared == "True"){
				isLevelCleared[i] = true;
			}else{
				isLevelCleared[i] = false;
			}

			string tempLevelUnlocked = PlayerPrefs.GetString("isLevelUnlocked_"+i);
			if(tempLevelUnlocked == "True"){
				isLevelUnlocked[i] = true;
			}else{
				isLevelUnlocked[i] = false;
			}

			levelStar[i] = PlayerPrefs.GetInt("levelStar_"+i);
		}
	}

	// Update is called once per frame
	void Update () {
	
	}
}
