/*
 * Per-type cache of service components. The first request for a type looks it up on the given
 * object and throws if it is absent. Later requests return the cached component, whatever object
 * is passed.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ServicesHolder
{
	private Dictionary<Type, MonoBehaviour> services = new Dictionary<Type, MonoBehaviour>();

	public T GetService<T>(GameObject servicesObject) where T : MonoBehaviour
	{
		if (!services.ContainsKey(typeof(T)))
		{
			T service = servicesObject.GetComponent<T>();

			if(service == null)
			{
				throw new Exception(string.Format("Service {0} not found on {1} object", typeof(T), servicesObject));
			}

			services.Add(typeof(T), service);
		}

		return services[typeof(T)] as T;
	}
}
