// System namespaces
using System.Collections.Generic;

namespace Jigsaw
{
	/// <summary>
	/// Analytics manager.
	/// </summary>
	public class AnalyticsManager
	{
	// <--------------------------------- Static Access System Singleton Interface --------------------------------->
		private static AnalyticsManager mInstance = null;
	
		/// <summary>
		/// The list must exist before Reset runs, because Reset clears it.
		/// </summary>
		protected AnalyticsManager()
		{
			mEventObservers = new List<AnalyticsEventObserver>();

			Reset();
		}

		/// <summary>
		/// Created lazily on first access, with no locking.
		/// </summary>
		public static AnalyticsManager GetInstance()
		{
			if (null == mInstance)
			{
				mInstance = new AnalyticsManager();
			}
			
			return mInstance;
		}

	// <--------------------------------- Static Access System Singleton Interface --------------------------------->
		
		

	// <--------------------------------- Analytics Event Related --------------------------------->

		/// <summary>
		/// Resets the observers.
		/// </summary>
		public void Reset()
		{
			// Clears every registered observer, so they must register again after a reset.
			mEventObservers.Clear();
		}

		/// <summary>
		/// Registers an analytics observer.
		/// </summary>
		/// <param name="eventObserver">
		/// The observer to register.
		/// </param>
		public void RegisterObserver( AnalyticsEventObserver eventObserver )
		{
			if( null != eventObserver )
			{
				// A duplicate registration is ignored, so each observer is notified only once per
				// event.
				if( !mEventObservers.Contains( eventObserver ) )
				{
					mEventObservers.Add( eventObserver );
				}
			}
			else
			{
				DEBUG.ASSERT( false, "Trying to register a null observer!" );
			}
		}
		
		/// <summary>
		/// Sends the analytic event.
		/// </summary>
		/// <param name="eventData">
		/// Event data to send.
		/// </param>
		public void SendEvent( AnalyticsEvents.EventData eventData )
		{
			// An observer must not register while it is being notified, because changing the list
			// during foreach throws.
			foreach( AnalyticsEventObserver eventObserver in mEventObservers )
			{
				eventObserver.NotifyEvent( eventData );
			}
		}

		private List<AnalyticsEventObserver> mEventObservers = null;

	// <--------------------------------- Analytics Event Related --------------------------------->

	};

} // namespace Jigsaw
