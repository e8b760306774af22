// Stand-in for the Google Analytics plug-in, which is not on these machines: LogScreen writes the
// screen view to the log instead of sending it.
using UnityEngine;

public class GoogleAnalyticsV4 {
	public static GoogleAnalyticsV4 instance = new GoogleAnalyticsV4 ();

	public void LogScreen (string title) {
		Debug.Log ("Screen view: " + title);
	}
}
