/*
 * Creates a GameObject with a Timer component that waits a set number of seconds in a coroutine,
 * then raises TimerDoneCallbackEvent and marks itself Done. The first three CreateTimer overloads
 * each call the id, waitTime and parent version, which builds the object, parents it and stores
 * the id and time through Init. StartTimer restarts the wait, and StopTimer cancels a running wait
 * without raising the event.
 */
using UnityEngine;
using System.Collections;

namespace QUARILOR {
	public class Timer : MonoBehaviour {
		private bool m_Initialized = false;
		[SerializeField] private string m_ID = "";
		private float m_WaitTime;

		// CallbackEvents
		public event EventHandler TimerDoneCallbackEvent;
		public delegate void EventHandler();

		#region FactoryMethods

		public static Timer CreateTimer(float waitTime = 0, Transform parent = null)
		{
			return CreateTimer("Timer", waitTime, parent);
		}

		public static Timer CreateTimer(string id) {
			return CreateTimer(id, 0, null);
		}

		public static Timer CreateTimer(string id, Transform parent = null)
		{
			return CreateTimer(id, 0, parent);
		}

		public static Timer CreateTimer(string id, float waitTime = 0, Transform parent = null) {
			GameObject timerGO = new GameObject(id);
			timerGO.transform.SetParent(parent);
			Timer timer = timerGO.AddComponent<Timer>();
			return timer.Init(id, waitTime);
		}

		#endregion FactoryMethods

		#region Public

		public Timer Init(string id, float waitTime) {
			m_ID = id;
			m_WaitTime = waitTime;

			return this;
		}

		public void StartTimer(float waitTime = 0) {
			// Cancels any earlier wait, so only one countdown runs and a superseded one can't fire
			// the event.
			StopAllCoroutines();

			// A time of zero or less falls back to the stored one. For example, after Init("x",
			// 3), StartTimer(0) waits 3 s, while StartTimer(5) waits 5 s and keeps 5 for later
			// restarts.
			m_WaitTime = waitTime = (waitTime <= 0 ? m_WaitTime : waitTime);

			FPS.GameLog.DebugLog("Start timer [ " + m_ID + "] " + waitTime,"#fff");

			StartCoroutine(UpdateCoroutine(m_WaitTime));
			m_State = TimerState.Running;
		}

		private IEnumerator UpdateCoroutine(float time) {
			yield return new WaitForSeconds(time);
			// The event fires before the state becomes Done, so handlers that read State still see
			// Running.
			TimerDoneCallbackEvent?.Invoke();
			m_State = TimerState.Done;
		}

		public void StopTimer() {
			// A timer that is already Done is left as it is, and stopping never raises the event.
			if (m_State == TimerState.Running) {
				StopAllCoroutines();
				m_State = TimerState.Done;
			}
		}

		#endregion Public

		public TimerState State {
			get { return m_State; }
		}

		[SerializeField] private TimerState m_State;
		public enum TimerState {
			Done,
			Running,
		}
	}
}
