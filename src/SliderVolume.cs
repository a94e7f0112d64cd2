/*
 * Links a slider to a saved volume setting. Start restores the slider from PlayerPrefs "Volume",
 * using 0.7 when the key is absent, and shows the on or off icon. The slider's change handler
 * saves the value, swaps the icon and copies the value onto every ArrowSound source. Clicking the
 * icon switches between muted and the level stored under "StateVol", and tapIcon records which
 * icon is showing so the click knows which way to go.
 */
using UnityEngine;
public class SliderVolume : MonoBehaviour {
	UISlider SliderValue;
	public AudioSource[] ArrowSound;
	public AudioSource Tap;
	UIButton iconOnOffSound;
		bool tapIcon;

	void  Start () {
		SliderValue = GetComponent<UISlider>();
		// GetChild is zero-based, so the icon button is this object's fourth child.
		iconOnOffSound = gameObject.transform.GetChild(3).GetComponent<UIButton>();

		if(PlayerPrefs.HasKey("Volume")==false){
			// The change handler is only added below, so this default is not saved or applied to
			// ArrowSound here, and tapIcon stays false.
			SliderValue.value = 0.7f;
		}
		else{
		SliderValue.value = PlayerPrefs.GetFloat("Volume");
		if(SliderValue.value <= 0){
			iconOnOffSound.GetComponent<UITexture>().mainTexture = Resources.Load("OffS") as Texture;tapIcon = true;
		}
		else if(SliderValue.value > 0){
			iconOnOffSound.GetComponent<UITexture>().mainTexture = Resources.Load("OnS") as Texture;tapIcon = false;
		}
		}
		EventDelegate.Add(SliderValue.onChange ,delegate{
				
				PlayerPrefs.SetFloat("Volume",SliderValue.value);
			if(SliderValue.value <= 0){
				iconOnOffSound.GetComponent<UITexture>().mainTexture = Resources.Load("OffS") as Texture;tapIcon = true;
			}
			else if(SliderValue.value > 0){
				iconOnOffSound.GetComponent<UITexture>().mainTexture = Resources.Load("OnS") as Texture;tapIcon = false;
			}
			for(int i=0;i<ArrowSound.Length;i++){
				ArrowSound[i].volume = SliderValue.value;
			}
		});
		EventDelegate.Add(iconOnOffSound.onClick, OffSoundBtn);
			
				}
	void OffSoundBtn(){
		// Every icon click shows an interstitial ad before toggling.
		AMEvents.Ad.Interstitial.ShowInterstitial();
		if(tapIcon == false){
			iconOnOffSound.GetComponent<UITexture>().mainTexture = Resources.Load("OffS") as Texture;
			PlayerPrefs.SetFloat("StateVol",SliderValue.value);
			SliderValue.value = 0;
			Tap.PlayOneShot(Tap.clip);tapIcon = true;
		}
		else if(tapIcon == true){
			iconOnOffSound.GetComponent<UITexture>().mainTexture = Resources.Load("OnS") as Texture;
			// If "StateVol" was never written, for example when a saved Volume of 0 started the
			// icon muted, GetFloat returns 0 and the slider stays at 0.
			SliderValue.value = PlayerPrefs.GetFloat("StateVol");
			Tap.PlayOneShot(Tap.clip);tapIcon = false;
		}
		
	}
	
	void  Update () {
		
	}
}
