using System;
using System.Collections.Generic;

namespace Jigsaw
{
	/// <summary>
	/// Analytics events.
	/// </summary>
	public class AnalyticsEvents
	{
		/// Base event data class for analytics tracking
		public abstract class EventData
		{
			/// <summary>
			/// The values are stored as strings in the order the subclass constructor adds them,
			/// and observers read them by index.
			/// </summary>
			protected List<string> mEventData = new List<string>();
			
			/// <summary>
			/// Protected so that only the event subclasses below can build and fill the data list.
			/// </summary>
			protected EventData( ) { }
			
			/// <summary>
			/// Returns number of data items to be tracked.
			/// </summary>
			public int GetEventDataCount()
			{
				return mEventData.Count;
			}
			
			/// <summary>
			/// Returns event data item at index.
			/// </summary>
			/// <returns>
			/// Data string at index as specified.  Returns an empty string if index is unavailable.
			/// </returns>
			/// <param name='index'>
			/// Index of event data item to return.
			/// </param>
			public string GetData(int index)
			{
				string dataItem = string.Empty;
				// Out-of-range indexes, including negative ones, return an empty string instead of
				// throwing.
				if( 0 <= index && GetEventDataCount() > index )
				{
					dataItem = mEventData[index];
				}
				return dataItem;
			}
		};

        /// Generic Event
        public class GenericEvent : EventData
        {
            /// <summary>
            /// Index 0 holds the event ID and each param follows in order, so a null param throws
            /// on ToString.
            /// </summary>
            public GenericEvent(string eventId, params System.Object[] eventParams)
            {
                mEventData.Add(eventId);
                foreach (System.Object param in eventParams )
                {
                    mEventData.Add(param.ToString());
                }
            }
        };

		/// Screen Event
		public class ScreenEvent : EventData
		{
			/// <summary>
			/// The order is the ID at 0 and the length at 1, for example "Menu", "12".
			/// </summary>
			public ScreenEvent( string screenId, int screenLength )
			{
				mEventData.Add( screenId );
				mEventData.Add( screenLength.ToString() );
			}
		};
	
		/// Transaction
		public class TransactionEvent : EventData
		{
		    /// <summary>
		    /// The order is ID, affiliation, price and currency, and price goes through ToString
		    /// without a fixed culture.
		    /// </summary>
		    public TransactionEvent(	string transactionID,
			                        	string affiliation,
			                        	double price,
			                        	string currencyType )
			{
				mEventData.Add( transactionID );
				mEventData.Add( affiliation );
				mEventData.Add( price.ToString() );
				mEventData.Add( currencyType );
			}
		};
	
		/// Timing event
		public class TimingEvent : EventData
		{
			/// <summary>
			/// The order is category, name, label and milliseconds, so 1500 is stored as "1500".
			/// </summary>
			public TimingEvent(	string category,
			                  	string name,
			                  	string label,
			                  	long timeMilliseconds )
			{
				mEventData.Add( category );
				mEventData.Add( name );
				mEventData.Add( label );
				mEventData.Add( timeMilliseconds.ToString() );
			}
		};
	
		/// Exception
		public class ExceptionEvent : EventData
		{
			/// <summary>
			/// The fatal flag is stored as "True" or "False".
			/// </summary>
			public ExceptionEvent(	string desc,
			                      	bool fatal )
			{
				mEventData.Add( desc );
				mEventData.Add( fatal.ToString() );
			}
		};
	}; // classAnalyticsEvents

} // namespace Jigsaw
