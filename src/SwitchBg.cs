/*
 * On start, shows the background texture named by PlayerPrefs "BG", or "bg1s" when none is saved.
 */
using UnityEngine;

public class SwitchBg : MonoBehaviour {

    void  Start () {
		if(PlayerPrefs.HasKey("BG")==false){

		GetComponent<UITexture>().mainTexture = Resources.Load("bg1s") as Texture;
	}
		
		else{
				GetComponent<UITexture>().mainTexture = Resources.Load(PlayerPrefs.GetString("BG")) as Texture;
		}
	}
	void Update () {
		
	}
}
