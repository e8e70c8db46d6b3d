/*
 * Base for garage-scene scripts, giving lazy access to the garage services object. It is found
 * once through Helper and looked up again if it has been destroyed.
 */
using UnityEngine;
using Assets.Scripts;

public class ServicesProviderGarage : ServicesProviderCommon
{
	private GameObject garageServicesObject;
	private ServicesHolder servicesHolder = new ServicesHolder();

	protected GameObject GarageServicesObject
	{
		get
		{
			return GetGarageServicesObject();
		}
	}

	private GameObject GetGarageServicesObject()
	{
		if (garageServicesObject == null)
		{
			garageServicesObject = Helper.FindGarageServicesObject();
		}

		return garageServicesObject;
	}
}
