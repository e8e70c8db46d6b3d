/// <summary>
/// Raised by UnityAds.ShowAd when the placement is not ready; it carries no data.
/// </summary>
public class AdsIsNoReadyEvent : IEvent { }
