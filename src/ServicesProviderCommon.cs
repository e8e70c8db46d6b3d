/*
 * Base component that exposes shared services found on one common services object. It locates that
 * object on first use and keeps it, then resolves each service from it through a ServicesHolder
 * every time a property is read.
 */
using UnityEngine;

public class ServicesProviderCommon : MonoBehaviour
{
	GameObject commonServicesObject;
	/// <summary>
	/// Resolved lazily, so subclasses can use services in Awake without an ordering dependency on
	/// the lookup.
	/// </summary>
	protected GameObject CommonServicesObject { get { return GetCommonServicesObject(); } }
	ServicesHolder servicesHolder = new ServicesHolder();
	protected GameEventSystem EventSystemCommon => servicesHolder.GetService<GameEventSystem>(CommonServicesObject);
	protected BonusesAds BonusesAds => servicesHolder.GetService<BonusesAds>(CommonServicesObject);
	protected UnityAds UnityAds => servicesHolder.GetService<UnityAds>(CommonServicesObject);
	
	public SettingsHolder SettingsHolder => servicesHolder.GetService<SettingsHolder>(CommonServicesObject);
	public CommonDataLoader CommonDataLoader => servicesHolder.GetService<CommonDataLoader>(CommonServicesObject);

	GameObject GetCommonServicesObject()
	{
		// Unity's null check is also true once the object is destroyed, so a destroyed object
		// triggers a new search.
		if (commonServicesObject == null)
		{
			commonServicesObject = Helper.FindCommonServicesObject();
		}
		return commonServicesObject;
	}

    public virtual bool ShouldSerializeEnvelope()
    {
        // Json.NET calls ShouldSerialize<Name> methods to decide whether to write the matching
        // member; this one returns false.
        return false;
    }
}
