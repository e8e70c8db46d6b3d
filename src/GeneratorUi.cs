/*
 * Base for UI spawners: instantiates a prefab under this object's hierarchy root, placed at this
 * object's world position.
 */
using UnityEngine;
using Assets.Scripts;

public class GeneratorUi : ServicesProviderRace
{
	protected GameObject Spawn(GameObject prefab)
	{
		var ui = Instantiate(prefab);
		ui.transform.parent = transform.root;
		ui.transform.position = transform.position;
		return ui;
	}
}
