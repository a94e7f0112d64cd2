/*
 * Scrolls this object downward at 100 units per second, starting at half its own UITexture height
 * minus Bg's height, and logs the audio sample position once at start.
 */
using UnityEngine;
public class TweenBG : MonoBehaviour {
Transform GameList;
public GameObject prefab;
public UITexture Bg;
bool click;
float pos;

			void Start () {
				GameList = GetComponent<Transform>();
				Debug.Log(GetComponent<AudioSource>().timeSamples);
				click = true;
			}
			void CreateObj(){
				Instantiate(prefab);
			}
	// Update is called once per frame
	void Update () {	pos+= Time.deltaTime*100;
			if(click== true){
					GameList.localPosition = new Vector2(GameList.localPosition.x,(GetComponent<UITexture>().height/2-Bg.height)-pos);
			}
	}
}
