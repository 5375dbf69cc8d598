/*
 * Keeps one persistent instance that forwards exception log messages to
 * JsonResponse.SendExceptionLog while Active is true.
 */
using UnityEngine;

namespace Common {
	public class ExceptionManager:MonoBehaviour {
		public JsonResponse JsonResponse;

		private string prevCondition;
		public bool Active = true;

		private void Start() {
			var objExcpt = GameObject.FindGameObjectsWithTag("ExceptionManager");
			// A later copy sees more than one tagged object and destroys itself, so the handler is
			// subscribed once.
			if (objExcpt.Length > 1) {
				Destroy(gameObject);
			} else {
				DontDestroyOnLoad(gameObject);
				Application.logMessageReceived += Application_logMessageReceived;
			}
		}

		private void Application_logMessageReceived(string condition, string stackTrace, LogType type) {
			if (!Active) {
				return;
			}
			// Only an exception repeating the last reported message is skipped; other log types
			// never update prevCondition.
			if (prevCondition == condition) {
                return;
            }
            if (type == LogType.Exception) {
                JsonResponse.SendExceptionLog(condition, stackTrace);
                prevCondition = condition;
            }
        }
	}
}
