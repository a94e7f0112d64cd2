/*
 * A checkbox for the tutorial hand hint, saved in PlayerPrefs "TutHand" as 1 for on and 0 for off.
 * Start restores the checkbox and the hand's child icon from the saved value, defaulting to on.
 * Each press flips click, swaps both icons, saves the new value, and shows HAND fully before
 * FadeHand fades it out.
 */
using UnityEngine;
using System.Collections;

public class TutorCheck : MonoBehaviour 
{
	public GameObject HAND;
	bool click;
	void  OnPress ( bool Pressed  ){
		// Only the press-down edge acts, and releases are ignored.
		if(Pressed){
		AMEvents.Ad.Interstitial.ShowInterstitial();
		if(click == false){
			GetComponent<UITexture>().mainTexture = Resources.Load("CheckOn") as Texture;
			HAND.transform.GetChild(0).GetComponent<UITexture>().mainTexture = Resources.Load("OK1") as Texture;
			PlayerPrefs.SetInt("TutHand",1);
			HAND.GetComponent<UITexture>().alpha =1;
			StartCoroutine(FadeHand());
			click = true;
		}
		else{
			GetComponent<UITexture>().mainTexture = Resources.Load("CheckOff") as Texture;
			HAND.transform.GetChild(0).GetComponent<UITexture>().mainTexture = Resources.Load("cross") as Texture;
			PlayerPrefs.SetInt("TutHand",0);
			HAND.GetComponent<UITexture>().alpha =1;
			StartCoroutine(FadeHand());
			click = false;
		}}
	}
/// <summary>
/// Lowers alpha by 0.01 each frame, so a full fade takes about 100 frames. Each press starts
/// another coroutine, and overlapping ones fade faster.
/// </summary>
IEnumerator FadeHand(){
	while(HAND.GetComponent<UITexture>().alpha>0){
	HAND.GetComponent<UITexture>().alpha-=0.01f;
	yield return null;
}
}
	void Start () 
	{
		// The first-run branch saves 1, so the check below then repeats the same setup.
		if(PlayerPrefs.HasKey("TutHand") == false)
		{
		GetComponent<UITexture>().mainTexture = Resources.Load("CheckOn") as Texture;
			HAND.transform.GetChild(0).GetComponent<UITexture>().mainTexture = Resources.Load("OK1") as Texture;
			PlayerPrefs.SetInt("TutHand",1);
			click = true;
		}
		if(PlayerPrefs.GetInt("TutHand")==1){
		GetComponent<UITexture>().mainTexture = Resources.Load("CheckOn") as Texture;
			HAND.transform.GetChild(0).GetComponent<UITexture>().mainTexture = Resources.Load("OK1") as Texture;
			PlayerPrefs.SetInt("TutHand",1);
			click = true;}
			else if(PlayerPrefs.GetInt("TutHand")==0){
		GetComponent<UITexture>().mainTexture = Resources.Load("CheckOff") as Texture;
			HAND.transform.GetChild(0).GetComponent<UITexture>().mainTexture = Resources.Load("cross") as Texture;
			PlayerPrefs.SetInt("TutHand",0);
			click = false;
		}
		
	}
	void Update () {
		
	}
}
