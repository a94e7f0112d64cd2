/*
 * Ensures a JSON config parser component exists, registers a callback for when its parsing ends,
 * then destroys its own GameObject; application pause and quit events go to pause and resume
 * hooks.
 */
using UnityEngine;
namespace AMAnalyticsLite {
	public class AMAnalyticsLite : MonoBehaviour  {
		public static AMAnalyticsLite Instance = null;
		AMLogging.AMLogger amLogger = AMLogging.AMLogger.GetInstance("AMAnalyticsLite: ");
		static string[] PERMISSION_PAYMENT = { "_ALL"};
		void Start () {
			if (AMConfigsParser.AMParseJsonConfig.instance == null)
			{
				GameObject InitCallbackGameObject = new GameObject("AMConfigsParser");
				InitCallbackGameObject.AddComponent(typeof(AMConfigsParser.AMParseJsonConfig));
			}
			
			// Init is passed as the callback to run once parsing ends.
			AMConfigsParser.AMParseJsonConfig.isParseEnd(Init);
		}
		void Init()
		{
			Destroy(this.gameObject);
		}
		/// <summary>
		/// Quitting is handled the same way as pausing.
		/// </summary>
		void OnApplicationQuit() {
			PauseApp();
		}
		void OnApplicationPause(bool isPause) {
			if(isPause) {
				PauseApp();
			} else {
				ResumeApp();
			}
		}
		void StartAnalytics() {
		}
		void PauseApp() {
		}
		void ResumeApp(){
		}
	}
}
