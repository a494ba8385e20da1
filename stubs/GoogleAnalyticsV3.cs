// Stand-in for the Google Analytics component, not the service: it prints what it would send.
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
	public void StartSession() => print("Analytics: session started");
	public void StopSession() => print("Analytics: session stopped");
	public void LogScreen(string title) => print("Analytics: screen " + title);
}
