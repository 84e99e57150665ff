// Stand-in for the Adjust SDK (namespace com.adjust.sdk): an event is logged, not sent.
using UnityEngine;

namespace com.adjust.sdk
{
	public class AdjustEvent
	{
		internal string eventToken;
		internal string revenue = "";

		public AdjustEvent(string eventToken)
		{
			this.eventToken = eventToken;
		}

		public void setRevenue(double amount, string currency)
		{
			revenue = " revenue " + amount + " " + currency;
		}
	}

	public class Adjust
	{
		public static void trackEvent(AdjustEvent adjustEvent)
		{
			Debug.Log("Adjust: " + adjustEvent.eventToken + adjustEvent.revenue);
		}
	}
}
