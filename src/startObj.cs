using UnityEngine;

public class StartObj : MonoBehaviour {
	float timer;
	void Start () {
		
	}
	
	void Update () {
		// Only "Down" moves, and timer resets every frame, so it falls 300 units per second.
		timer+=Time.deltaTime*300;
		if(gameObject.name == "Down"){
			gameObject.transform.localPosition = new Vector2(gameObject.transform.position.x,gameObject.transform.position.y-timer);
		timer=0;
		
		}
	}
}
