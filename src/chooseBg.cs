/*
 * Acts as a background picker icon. A click hides every "bgIcon" selection marker and resets their
 * textures, then highlights this icon with its name plus "on". It saves its name plus "s" as "BG"
 * and applies that texture to every object tagged "BG". Start repeats the highlight for the icon
 * matching the saved choice, or on first run applies and saves "bg1s".
 */
using UnityEngine;

public class chooseBg : MonoBehaviour {
UITexture Bg;
void  OnClick ()
	{
		AMEvents.Ad.Interstitial.ShowInterstitial();
		foreach(GameObject obj in GameObject.FindGameObjectsWithTag("bgIcon")){
				// Child 1 of each icon is its selection marker, and alpha 0 hides it.
				obj.transform.GetChild(1).GetComponent<UITexture>().alpha = 0;

				obj.GetComponent<UITexture>().mainTexture = Resources.Load(obj.name) as Texture;

			}
			gameObject.transform.GetChild(1).GetComponent<UITexture>().alpha = 1;

			gameObject.GetComponent<UITexture>().mainTexture = Resources.Load(gameObject.name+"on") as Texture;
			PlayerPrefs.SetString("BG",gameObject.name+"s");
			SwitchBg();
					gameObject.transform.parent.GetComponent<AudioSource>().PlayOneShot(gameObject.transform.parent.GetComponent<AudioSource>().clip);
	}


void  Start ()
{
Bg = GameObject.Find("BG").GetComponent<UITexture>();



				if(PlayerPrefs.GetString("BG") == gameObject.name+"s"){
					foreach(GameObject obj in GameObject.FindGameObjectsWithTag("bgIcon")){
					obj.transform.GetChild(1).GetComponent<UITexture>().alpha = 0;

					obj.GetComponent<UITexture>().mainTexture = Resources.Load(obj.name) as Texture;
				}
					gameObject.transform.GetChild(1).GetComponent<UITexture>().alpha = 1;
					gameObject.GetComponent<UITexture>().mainTexture = Resources.Load(gameObject.name+"on") as Texture;
					SwitchBg();
				}else if(PlayerPrefs.HasKey("BG")==false){
	// Runs only while no "BG" key exists, and once the first icon saves "bg1s" every later icon
	// sees the key.
	foreach(GameObject ob in GameObject.FindGameObjectsWithTag("BG")){
					ob.GetComponent<UITexture>().mainTexture = Resources.Load("bg1s") as Texture; 
				}
				PlayerPrefs.SetString("BG","bg1s");
				}
				
}
void SwitchBg(){
foreach(GameObject ob in GameObject.FindGameObjectsWithTag("BG")){
					ob.GetComponent<UITexture>().mainTexture = Resources.Load(PlayerPrefs.GetString("BG")) as Texture; 
				}
	
}
}
