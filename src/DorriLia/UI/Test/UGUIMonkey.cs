/*
 * Presses random uGUI Buttons and Toggles at a fixed rate to smoke-test menus, and halts once an
 * error or exception is logged. Each time Update's countdown expires, it calls
 * TestRandomButtonPress or TestRandomTogglePress with even odds. Each of these picks a control and
 * raycasts through the current EventSystem at its position. It then activates every matching,
 * interactable control that the ray hits. LogCallback sets the shared m_isWaiting flag, which
 * stops further tests and makes OnGUI show the saved message.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;

namespace DorriLia.UI.Test
{
	public class UGUIMonkey : MonoBehaviour
	{
		/// <summary>
		/// Tests per second; 2 means one press every 0.5 s, and 0 makes the interval infinite, so
		/// nothing is ever pressed.
		/// </summary>
		public float m_testsPerSecond = 2;
		public bool m_isEnabled = true;
		public bool m_debug = true;
		public bool m_waitOnErrors = true;
		public bool m_waitOnExceptions = true;
		public bool m_runInBackground = true;
		/// <summary>
		/// Matched against the GameObject names of both buttons and toggles; a match ends that
		/// tick's test without picking another control.
		/// </summary>
		public string[] m_ignoreButtonNames;
		
		private float m_timeUntilNextTest;
		private Vector3 m_lastPress;
		private Button[] m_buttons;
		private bool m_isWaiting;
		private Texture2D m_backgroundTexture;
		private GUIStyle m_guistyle;
		/// <summary>
		/// Created once in Awake and reused, so its position and press position always hold the
		/// most recent test's values.
		/// </summary>
		private PointerEventData m_pointerEvent;
		private string m_errorMessage = "Error";
		
		private static UGUIMonkey m_instance;

		public static UGUIMonkey Instance
		{
			get
			{
				return m_instance;
			}
		}
		
		private void Awake()
		{
			if(m_instance == null)
			{
				m_instance = this;
			}
			else
			{
				GameObject.Destroy(gameObject);
			}
			m_timeUntilNextTest = 1.0f / m_testsPerSecond;
			GameObject.DontDestroyOnLoad(gameObject);
			
			m_backgroundTexture = new Texture2D(1,1);
			m_backgroundTexture.SetPixel(0, 0, Color.white);
			m_backgroundTexture.Apply();
			m_guistyle = new GUIStyle();
			m_guistyle.normal.background = m_backgroundTexture;
			m_guistyle.wordWrap = true;
			
			m_pointerEvent = new PointerEventData(EventSystem.current);
		}
		
		private void OnEnable()
		{
			if(m_runInBackground)
			{
				Application.runInBackground = true;
			}
		}
		
		private void Update()
		{
			if(m_isEnabled == false)
			{
				return;
			}
			
			// The log callback is registered on every enabled frame, even while waiting, so errors
			// keep being recorded.
			Application.RegisterLogCallback(LogCallback);
			
			if(m_isWaiting)
			{
				return;
			}
			
			m_timeUntilNextTest -= Time.deltaTime;
			if(m_timeUntilNextTest <= 0)
			{	
				// The interval is added rather than reset, so the overshoot carries into the next
				// countdown: -0.03 becomes 0.47 at 2 per second.
				m_timeUntilNextTest += (1.0f / m_testsPerSecond);
				int randPlayChoice = Random.Range(0, 2);
				// Random.Range(0, 2) returns 0 or 1, so buttons and toggles are each chosen half
				// the time.
				bool shouldPressButton = randPlayChoice > 0;
				if(shouldPressButton)
				{
					TestRandomButtonPress();
				}
				else
				{
					TestRandomTogglePress();
				}
			}
		}
		
		private void LogCallback(string condition, string stacktrace, LogType type)
		{
			if(type == LogType.Error && m_waitOnErrors)
			{
				if(m_isWaiting == false)
				{
					// Only the first error's text and stack trace are kept; later errors arrive
					// while already waiting.
					m_errorMessage = condition + "\n" + stacktrace;
				}
				Wait();
			}
			else if(type == LogType.Exception && m_waitOnExceptions)
			{
				if(m_isWaiting == false)
				{
					m_errorMessage = condition + "\n" + stacktrace;
				}
				Wait();
			}
		}
		
		private void Wait()
		{
			m_isWaiting = true;
		}
		
		private void TestRandomButtonPress()
		{		
			m_buttons = FindObjectsOfType(typeof(Button)) as Button[];
			if (m_buttons.Length <= 0) 
			{
				return;
			}
			
			int randIndex = Random.Range(0, m_buttons.Length);
			
			if(m_ignoreButtonNames != null)
			{
				for(int i=0; i<m_ignoreButtonNames.Length; i++)
				{
					if(m_ignoreButtonNames[i] == m_buttons[randIndex].gameObject.name)
					{
						return;
					}
				}
			}
			
			// The pressed position is stored for the yellow marker in OnGUI and written into the
			// shared pointer event before the raycast.
			m_lastPress = m_buttons[randIndex].gameObject.transform.position;
			m_pointerEvent.position = m_lastPress;
			m_pointerEvent.pressPosition = m_lastPress;
			
			List<RaycastResult> results =  new List<RaycastResult>();
			// The raycast checks what actually lies under the chosen button's position, so a
			// covering element can receive the click instead.
			EventSystem.current.RaycastAll(m_pointerEvent, results );
			
			if (results.Count > 0) 
			{
				for(int i=0; i<results.Count; i++)
				{
					Button resultBtn = results[i].gameObject.GetComponent<Button>();
					// A hit on a child such as a label or image is credited to a Button on its
					// direct parent; deeper ancestors are not checked.
					Button resultBtnParent = results[i].gameObject.transform.parent != null ? results[i].gameObject.transform.parent.GetComponent<Button>() : null;
					
					Button selfBtn = resultBtn != null ? resultBtn : resultBtnParent;
					if(selfBtn != null)
					{
						if(selfBtn.interactable == false)
						{
							// The first non-interactable button among the hits ends the whole
							// test, and any hits after it are skipped.
							return;
						}
						
						if(m_debug)
						{
							// The name logged is the randomly chosen button, which can differ from
							// the button actually invoked.
							Debug.Log("["+Time.frameCount+"] Testing Button: "+m_buttons[randIndex].gameObject.name);
						}
						// Every hit that resolves to an interactable button is invoked, so
						// overlapping buttons can all fire in one test.
						selfBtn.onClick.Invoke();
					}
				}
			}
		}
		
		private void TestRandomTogglePress()
		{		
			Toggle[] toggles = FindObjectsOfType(typeof(Toggle)) as Toggle[];
			if (toggles.Length <= 0) 
			{
				return;
			}
			
			int randIndex = Random.Range(0, toggles.Length);
			
			if(m_ignoreButtonNames != null)
			{
				for(int i=0; i<m_ignoreButtonNames.Length; i++)
				{
					if(m_ignoreButtonNames[i] == toggles[randIndex].gameObject.name)
					{
						return;
					}
				}
			}
			
			m_lastPress = toggles[randIndex].gameObject.transform.position;
			m_pointerEvent.position = m_lastPress;
			m_pointerEvent.pressPosition = m_lastPress;
			
			List<RaycastResult> results =  new List<RaycastResult>();
			EventSystem.current.RaycastAll(m_pointerEvent, results );
			
			if (results.Count > 0) 
			{
				for(int i=0; i<results.Count; i++)
				{
					Toggle resultToggle = results[i].gameObject.GetComponent<Toggle>();
					// As with buttons, a hit on a child is credited to a Toggle on its direct
					// parent.
					Toggle resultToggleParent = results[i].gameObject.transform.parent != null ? results[i].gameObject.transform.parent.GetComponent<Toggle>() : null;
					
					Toggle selfToggle = resultToggle != null ? resultToggle : resultToggleParent;
					if(selfToggle != null)
					{
						if(selfToggle.interactable == false)
						{
							return;
						}
						
						if(m_debug)
						{
							Debug.Log("["+Time.frameCount+"] Testing Button: "+toggles[randIndex].gameObject.name);
						}
						// The toggle gets a click through its pointer handler with the shared
						// event, rather than having its value set directly.
						selfToggle.OnPointerClick(m_pointerEvent);
					}
				}
			}
		}
		
		void OnGUI()
		{
			if(m_debug && m_isEnabled)
			{
				float markersize = 10.0f;
				if(m_isWaiting == false)
				{
					GUI.color = Color.green;
				}
				else
				{
					GUI.color = Color.red;
					// While waiting, the stored error is drawn in a box covering the central half
					// of the screen, word-wrapped by the style.
					GUI.Box(new Rect(UnityEngine.Screen.width/4f, UnityEngine.Screen.height/4f, UnityEngine.Screen.width/2f, UnityEngine.Screen.height/2f), m_errorMessage, m_guistyle);
				}
				
				// Top
				GUI.Box(
					new Rect(0, 0, UnityEngine.Screen.width, markersize), 
					new GUIContent(string.Empty), 
					m_guistyle
				);
				
				// Bottom
				GUI.Box(
					new Rect(0, UnityEngine.Screen.height-markersize, UnityEngine.Screen.width, markersize), 
					new GUIContent(string.Empty), 
					m_guistyle
				);
				
				// Left
				GUI.Box(
					new Rect(0, markersize, markersize, UnityEngine.Screen.height-(markersize*2)),
					new GUIContent(string.Empty), 
					m_guistyle
				);
				
				// Right
				GUI.Box(
					new Rect(UnityEngine.Screen.width-markersize, markersize, markersize, UnityEngine.Screen.height-(markersize*2)), 
					new GUIContent(string.Empty),
					m_guistyle
				);
				
				// The marker is 20 px square, centred on the last press, with y flipped from
				// screen space into GUI space.
				GUI.color = Color.yellow;
				// Last Press
				GUI.Box(
					new Rect(m_lastPress.x - markersize, UnityEngine.Screen.height - m_lastPress.y - markersize, markersize * 2, markersize * 2), 
					new GUIContent(string.Empty), 
					m_guistyle
				);
				
				// GUI.color is left black for any OnGUI drawing that follows.
				GUI.color = Color.black;
			}
		}
	}
}
