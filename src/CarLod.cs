using UnityEngine;

/// <summary>
/// Setting LodMaterial puts it on every renderer of the car.
/// </summary>
public class CarLod : MonoBehaviour
{
	private Material lodMaterial;

	public Material LodMaterial
	{
		get
		{
			return lodMaterial;
		}
		set
		{
			lodMaterial = value;
			foreach (var childRenderer in GetComponentsInChildren<Renderer>())
			{
				childRenderer.sharedMaterial = value;
			}
		}
	}
}
