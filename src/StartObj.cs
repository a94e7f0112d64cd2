/*
 * Moves an object named "Down" downward by 300 local units per second, resetting timer every
 * frame.
 */
using UnityEngine;

public class StartObj : MonoBehaviour {
	float timer;
	void Start () {
		
	}
	
	void Update () {
		timer+=Time.deltaTime*300;
		if(gameObject.name == "Down"){
			gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x,gameObject.transform.localPosition.y-timer,gameObject.transform.localPosition.z);
		timer=0;
		
		}
	}
}
