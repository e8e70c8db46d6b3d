/// <summary>
/// UnityAds raises this only when a DoubleCoinsAfterRace ad finishes.
/// </summary>
public class DoubleCoinsAdsEvent : IEvent { }
