/*
 * Keeps a per-session set of ad-unlocked bonuses and raises a bonus-changed event whenever the set
 * changes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BonusesAds : ServicesProviderCommon, IEventHandler
{
	Dictionary<AdsType, bool> bonuses = new Dictionary<AdsType, bool>();

	void Start()
	{
	}

	public void AddBounus(AdsType adsType)
	{
		// Marks the ad type as granted and notifies listeners.
		bonuses.AddValue(adsType, true);
		EventSystemCommon.AddEvent(new BunusChangedEvent());
	}

	public void EventHandler(IEvent gameEvent)
	{
		if (gameEvent is BonusesPanelOpenedEvent) {
			// Opening the bonuses panel revokes every granted bonus.
			bonuses.Clear();
			EventSystemCommon.AddEvent(new BunusChangedEvent());
		}
	}

	public bool IsHasBonus(AdsType key)
	{
		// A type that was never added counts as not granted.
		return bonuses.ContainsKey(key) && bonuses[key];
	}
}
