/*
 * Drives random card interactions during play to smoke-test the game, and halts on the first
 * logged error or exception. Each frame Update counts down a timer, and each time it runs out
 * TestRandomCardPress picks one GameCard at random. It then either taps the card or drags it onto
 * a random GameBoardTile. LogCallback and Update share the m_isWaiting flag: once it is set, no
 * more tests run and OnGUI shows the saved message. The PointerEventData built in Awake is reused
 * for every press.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace DorriLia.UI.Test
{
	public class PowerTripInGameMonkey : MonoBehaviour
	{
		/// <summary>
		/// The test interval is the reciprocal of this value, so 2 gives one test every 0.5 s; 0
		/// makes the float interval infinite, so no test ever fires.
		/// </summary>
		public float m_testsPerSecond = 2;
		public bool m_isEnabled = true;
		public bool m_debug = true;
		public bool m_waitOnErrors = true;
		public bool m_waitOnExceptions = true;
		public bool m_runInBackground = true;
		/// <summary>
		/// A card picked at random whose GameObject name matches an entry here ends that tick's
		/// test; no other card is picked instead.
		/// </summary>
		public string[] m_ignoreButtonNames;
		
		private float m_timeUntilNextTest;
		private GameCard[] m_gameCards;
		private Vector3 m_lastPress;
		/// <summary>
		/// Set only through Wait; nothing in this class clears it, so testing stays halted once an
		/// error is caught.
		/// </summary>
		private bool m_isWaiting;
		private Texture2D m_backgroundTexture;
		private GUIStyle m_guistyle;
		private PointerEventData m_pointerEvent;
		private string m_errorMessage = "Error";
		
		private static PowerTripInGameMonkey m_instance;

		public static PowerTripInGameMonkey Instance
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
			
			// A 1x1 white texture lets GUI.color alone decide the tint of every box drawn with
			// this style.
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
			
			// This runs on every enabled frame, including frames spent waiting, so errors keep
			// reaching LogCallback.
			Application.RegisterLogCallback(LogCallback);
			
			if(m_isWaiting)
			{
				return;
			}
			
			m_timeUntilNextTest -= Time.deltaTime;
			if(m_timeUntilNextTest <= 0)
			{	
				// Adding the interval keeps the overshoot instead of dropping it: at 2 per second,
				// a timer of 0.02 minus a 0.05 s frame gives -0.03, which becomes 0.47. At most
				// one test runs per frame.
				m_timeUntilNextTest += (1.0f / m_testsPerSecond);
				TestRandomCardPress();
			}
		}
		
		private void LogCallback(string condition, string stacktrace, LogType type)
		{
			if(type == LogType.Error && m_waitOnErrors)
			{
				// Only the first error is stored; later ones arrive with m_isWaiting already true
				// and leave the message unchanged.
				if(m_isWaiting == false)
				{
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
		
		private void TestRandomCardPress()
		{		
			// The scene is searched again on every test, so cards spawned or destroyed since the
			// last tick are taken into account.
			m_gameCards = FindObjectsOfType(typeof(GameCard)) as GameCard[];
			if (m_gameCards.Length <= 0) 
			{
				return;
			}
			
			int randIndex = Random.Range(0, m_gameCards.Length);
			
			if(m_ignoreButtonNames != null)
			{
				for(int i=0; i<m_ignoreButtonNames.Length; i++)
				{
					if(m_ignoreButtonNames[i] == m_gameCards[randIndex].gameObject.name)
					{
						return;
					}
				}
			}
			
			m_lastPress = m_gameCards[randIndex].gameObject.transform.position;
			m_pointerEvent.position = m_lastPress;
			m_pointerEvent.pressPosition = m_lastPress;
			
			if(m_gameCards[randIndex] != null)
			{
				// Random.Range with int arguments excludes the upper bound, so this yields 0 or 1,
				// an even split between tapping and dragging.
				int randPlayChoice = Random.Range(0, 2);
				bool shouldTap = randPlayChoice > 0;

				if(shouldTap)
				{
					if(m_debug)
					{
						Debug.Log("["+Time.frameCount+"] Tapping Gamecard: "+m_gameCards[randIndex].gameObject.name);
					}
					m_gameCards[randIndex].HandlePress(m_pointerEvent.pressPosition);
					m_gameCards[randIndex].HandleRelease();
				}
				else
				{
					// Try moving the card to a random available space
					GameBoardTile[] gameTiles = FindObjectsOfType(typeof(GameBoardTile)) as GameBoardTile[];
					if (gameTiles.Length < 1) 
					{
						return;
					}

					int randTileIndex = Random.Range(0, gameTiles.Length);
					if(gameTiles[ randTileIndex ] == null)
					{
						return;
					}

					if(m_debug)
					{
						Debug.Log("["+Time.frameCount+"] Moving Gamecard: "+m_gameCards[randIndex].gameObject.name);
					}


					// mimick drag-drop from hand to board
					m_gameCards[randIndex].HandlePress(m_pointerEvent.pressPosition);
					// The tile's world position is converted to screen pixels through the main
					// camera before it is passed to HandleMove.
					Vector3 tilePos = Camera.main.WorldToScreenPoint(gameTiles[ randTileIndex ].transform.position);
					m_gameCards[randIndex].HandleMove( tilePos );
					m_gameCards[randIndex].HandleRelease();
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
					GUI.color = Color.cyan;
				}
				else
				{
					GUI.color = Color.blue;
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
				
				// GUI coordinates start at the top left, so y is flipped. With a 1080 px screen
				// and a press at y = 100, the 20 px marker's top edge sits at 1080 - 100 - 10 =
				// 970.
				GUI.color = Color.yellow;
				// Last Press
				GUI.Box(
					new Rect(m_lastPress.x - markersize, UnityEngine.Screen.height - m_lastPress.y - markersize, markersize * 2, markersize * 2), 
					new GUIContent(string.Empty), 
					m_guistyle
				);
				
				GUI.color = Color.black;
			}
		}
	}
}
