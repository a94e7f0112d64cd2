// Stand-in for the ad SDK: interstitials are only logged; the config parser has nothing to parse.
using System;
using UnityEngine;

namespace AMEvents.Ad {
	public static class Interstitial {
		public static void ShowInterstitial () { Debug.Log("Interstitial shown"); }
	}
}

namespace AMLogging {
	public class AMLogger {
		public static AMLogger GetInstance (string prefix) { return new AMLogger(); }
	}
}

namespace AMConfigsParser {
	public class AMParseJsonConfig : MonoBehaviour {
		public static AMParseJsonConfig instance;
		bool ended;
		Action onEnd;
		public AMParseJsonConfig () { instance = this; }
		void Start () { ended = true; onEnd?.Invoke(); }
		public static void isParseEnd (Action callback) {
			if (instance.ended) callback();
			else instance.onEnd += callback;
		}
	}
}
