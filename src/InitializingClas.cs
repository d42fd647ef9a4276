/*
 * Loads the saved GameData from PlayerPrefs key "UtilityData" into Utility.ins on Awake.
 */
using UnityEngine;

public class InitializingClas : MonoBehaviour {

	// Use this for initialization
	void Awake () {
        Utility.ins=new GameData();
        Utility.ins = Utility.LoadFromXMLString(PlayerPrefs.GetString("UtilityData"));
    }
}
