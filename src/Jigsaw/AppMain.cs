using UnityEngine;

namespace Jigsaw
{
	/// <summary>
	/// Application main script component.  Deals with top-level application state functionality, and event pass to the underlying
	/// game class.
	/// </summary>
	public class AppMain : MonoBehaviour
	{
	// <------------------------------ Public inspector interface ------------------------------ >
		/// The app's game main type object
		public GameObject GameMain = null;

	// <------------------------------ Public inspector interface ------------------------------ >
	


	// <-------------------------------- Public interface -------------------------------- >

		/// <summary>
		/// Initializes the game after asset bundle load
		/// </summary>
		public void InitGame()
		{
			// InitGame is called from outside after the asset bundles load, not by Unity.
			DEBUG.LOG( "AppMain : InitGame called" );

			if( null != GameMain )
			{
				// The interface is looked up here only, so the lifecycle events below do nothing
				// until InitGame has run.
				mGameMainInterface = GameMain.GetComponent<IGameMainInterface>();
				if( null != mGameMainInterface )
				{
					mGameMainInterface.Init();
				}
				else
				{
					DEBUG.ASSERT( false, "AppMain : No game main interface found" );
				}
			}
			else
			{
				DEBUG.LOG( "AppMain : No game main object setup" );
			}
		}


	// <-------------------------------- Event handling -------------------------------- >

		// Triggered when the application has completely set up itself and is ready for execution
		private void Start()
		{
			DEBUG.LOG( "AppMain : Start called" );

			// When Start runs before InitGame, OnStart is skipped and not delivered later.
			if( null != mGameMainInterface )
			{
				mGameMainInterface.OnStart();
			}
		}

		// Triggered when the application is paused or resumed from a paused state (i.e. to go to the home screen)
		public void OnApplicationPause( bool isPaused )
		{
			DEBUG.LOG( "AppMain : OnApplicationPause called" );

			// Pause events that arrive before InitGame are dropped.
			if( null != mGameMainInterface )
			{
				// Unity calls this with true on pause and false on resume.
				if( isPaused)
				{
					mGameMainInterface.OnPause();
				}
				else
				{
					mGameMainInterface.OnResume();
				}
			}
		}

		// Private interface
		IGameMainInterface mGameMainInterface = null;
	};

} // namespace Jigsaw
