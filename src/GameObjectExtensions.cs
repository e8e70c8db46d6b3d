/*
 * Finds MonoBehaviours on a game object, or on it and its children, that implement interface T.
 * All four methods throw SystemException when T is not an interface, and the single-result forms
 * return null when nothing matches.
 */
using System;
using System.Linq;
using UnityEngine;

public static class GameObjectExtensions
{
	public static T[] GetInterfaces<T>(this GameObject gObj)
	{
		if(!typeof(T).IsInterface) throw new SystemException("Specified type is not an interface!");
		var mBehaviours = gObj.GetComponents<MonoBehaviour>();
		// GetType().GetInterfaces() includes interfaces inherited through base classes, so those
		// components match too.
		return mBehaviours.Where(a => a.GetType().GetInterfaces().Any(k => k == typeof(T))).Select(a => (T)(object)a).ToArray();
	}

	public static T GetInterface<T>(this GameObject gObj)
	{
		if(!typeof(T).IsInterface) throw new SystemException("Specified type is not an interface!");
		return gObj.GetInterfaces<T>().FirstOrDefault();
	}

	public static T GetInterfaceInChildren<T>(this GameObject gObj)
	{
		if(!typeof(T).IsInterface) throw new SystemException("Specified type is not an interface!");
		return gObj.GetInterfacesInChildren<T>().FirstOrDefault();
	}

	public static T[] GetInterfacesInChildren<T>(this GameObject gObj)
	{
		if(!typeof(T).IsInterface) throw new SystemException("Specified type is not an interface!");
		var mBehaviours = gObj.GetComponentsInChildren<MonoBehaviour>();
		return mBehaviours.Where(a => a.GetType().GetInterfaces().Any(k => k == typeof(T))).Select(a => (T)(object)a).ToArray();
	}
}
