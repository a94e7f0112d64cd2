/*
 * Clicking loads the scene whose build index is saved under "scena".
 */
using UnityEngine;

public class backShop : MonoBehaviour {

void  OnClick (){
	Application.LoadLevel(PlayerPrefs.GetInt("scena"));
}
	void  Start (){
	}
	void  Update (){
	}
}
