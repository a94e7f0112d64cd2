// Stand-in for the NGUI interface kit: the events and widgets the scripts use.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class EventDelegate {
	public delegate void Callback ();
	Callback callback;
	public static void Add (List<EventDelegate> list, Callback callback) { list.Add(new EventDelegate { callback = callback }); }
	public static void Execute (List<EventDelegate> list) { foreach (var d in list.ToList()) d.callback(); }
}

public class UIButton : MonoBehaviour {
	public List<EventDelegate> onClick = new List<EventDelegate>();
	void OnClick () { EventDelegate.Execute(onClick); }
}

public class UISlider : MonoBehaviour {
	public List<EventDelegate> onChange = new List<EventDelegate>();
	float current;
	public float value {
		get { return current; }
		set {
			float next = Math.Clamp(value, 0f, 1f);
			if (next == current) return;
			current = next;
			EventDelegate.Execute(onChange);
		}
	}
}

public class UITexture : MonoBehaviour {
	public Texture mainTexture;
	public float alpha = 1;
	public int height;
}

public class UILabel : MonoBehaviour {
	public string text;
}
