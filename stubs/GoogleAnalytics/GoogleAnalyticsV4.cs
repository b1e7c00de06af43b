// Stand-in for the Google Analytics plug-in (GoogleAnalyticsV4, EventHitBuilder): no analytics server here; each hit is printed.
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour
{
	public string androidTrackingCode, bundleIdentifier, productName;
	public bool enableAdId;

	public void StartSession() => Debug.Log("[Analytics] session " + androidTrackingCode + " " + bundleIdentifier + " " + productName);
	public void LogScreen(string title) => Debug.Log("[Analytics] screen " + title);
	public void LogEvent(EventHitBuilder builder) => Debug.Log("[Analytics] event " + builder);
}

public class EventHitBuilder
{
	string category, action, label;
	long? value;

	public EventHitBuilder SetEventCategory(string eventCategory) { category = eventCategory; return this; }
	public EventHitBuilder SetEventAction(string eventAction) { action = eventAction; return this; }
	public EventHitBuilder SetEventLabel(string eventLabel) { label = eventLabel; return this; }
	public EventHitBuilder SetEventValue(long eventValue) { value = eventValue; return this; }
	public override string ToString() => "category=" + category + " action=" + action + " label=" + label + (value == null ? "" : " value=" + value);
}
