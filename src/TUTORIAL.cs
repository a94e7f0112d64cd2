/*
 * Each click shows an interstitial ad, sets Name from the saved "NameTrack" or a default title,
 * and toggles the tutorial panel.
 */
using UnityEngine;

public class TUTORIAL : MonoBehaviour 
{
public GameObject PanelTutorial;
public UILabel Name;
	
	bool click;
	void  OnClick ()
	{
		AMEvents.Ad.Interstitial.ShowInterstitial();
		if(PlayerPrefs.HasKey("NameTrack")){
		Name.text = PlayerPrefs.GetString("NameTrack");
	}
	else{
		Name.text = "Deep Dreams";
	}
		if(click == false){
			PanelTutorial.SetActive(true);		
			click = true;
		}
		else{
			PanelTutorial.SetActive(false);			
			click = false;
		}
	}
	
	void  Start ()
	{
		// The panel's first child button uses the same handler, so clicking it toggles the open
		// panel closed.
		EventDelegate.Add(PanelTutorial.transform.GetChild(0).GetComponent<UIButton>().onClick,OnClick);
	}
	void Update () {
		
	}
}
