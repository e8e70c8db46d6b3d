/*
 * Editor tool that runs in edit mode and prepares child meshes of a city. Three inspector
 * checkboxes act as one-shot buttons: the next Update runs the step and clears the flag.
 * InitforIoc turns qualifying meshes into "ioc"-tagged CityObjects with an OcclisionVisible and a
 * shrunken box collider. DisableIoc strips those components again. InitForStaticBathing adds
 * DynamicBatching to one renderer per distinct material set, comparing sets with EqualMat and
 * RemoveInstanceWord. RemoveAll runs before every AddComponent, so running a step again replaces
 * its components instead of stacking them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Field attribute holding a name and a group name, both given to the constructor.
/// </summary>
[System.AttributeUsage(
    System.AttributeTargets.Field)]
public class Parameter : System.Attribute
{
    private string name;
    private string nameGroup;
    
    public Parameter(string name, string nameGroup)
    {
        this.name = name;
        this.nameGroup = nameGroup;
    }
}

[ExecuteInEditMode]
public class InitializeCityObjects : MonoBehaviour
{
    public bool InitforIoc = false;
    public bool DisableIoc = false;
    public bool InitForStaticBathing = false;

    void Update()
    {
        if (InitforIoc)
        {
            InitforIoc = false;
            var all = GetComponentsInChildren<MeshRenderer>().ToList();

            foreach (var ch in all)
            {
                var obj = ch.transform.gameObject;
                // Skips meshes on the Road layer and those whose parent's name contains "Walls".
                // Every other renderer must have a parent, because its parent's name is read here.
                if (LayerMask.LayerToName(ch.gameObject.layer) != "Road" && !obj.transform.parent.name.Contains("Walls"))
                {
                    var name = obj.name.ToLower();

                    var mesh = ch.GetComponent<MeshCollider>();
                    if (mesh != null)
                    {
                        mesh.convex = true;
                    }

                    obj.layer = LayerMask.NameToLayer("CityObjects");
                    obj.tag = "ioc";

                    RemoveAll(ch, typeof(OcclisionVisible));
                    var occlisionVisible = obj.AddComponent<OcclisionVisible>();

                    // The name is already lowercased, so "Build_01" or "TowerA" counts as Big.
                    var isBig = name.Contains("build") || name.Contains("tower") || name.Contains("floor");
                    occlisionVisible.ObjectType = isBig ? ObjectType.Big : ObjectType.Small;

                    // The size is read from the shared mesh in local space, so each object needs a
                    // MeshFilter with a mesh.
                    var bounds = ch.GetComponent<MeshFilter>().sharedMesh.bounds.size;

                    RemoveAll(ch, typeof(MeshCollider));
                    RemoveAll(ch, typeof(SphereCollider));
                    RemoveAll(ch, typeof(BoxCollider));

                    var newBoxCollider = ch.gameObject.AddComponent<BoxCollider>();
                    // The collider is a tenth of the mesh extent: a 20×10×20 mesh gets a 2×1×2
                    // box.
                    newBoxCollider.size = bounds / 10;
                    

                    if (name.Contains("street_light"))
                    {
                        // Lifts the box by half the mesh height, for example 4 units for a light 8
                        // tall.
                        newBoxCollider.center += Vector3.up * bounds.y / 2;
                    }
                }
            }
        }

        if (DisableIoc)
        {
            DisableIoc = false;
            var all = GetComponentsInChildren<MeshRenderer>().ToList();

            foreach (var ch in all)
            {
                // Every BoxCollider is removed, not only those InitforIoc added. The layer, tag
                // and convex flag it set are left unchanged.
                RemoveAll(ch, typeof(BoxCollider));
                RemoveAll(ch, typeof(OcclisionVisible));
            }
        }

        if (InitForStaticBathing)
        {
            InitForStaticBathing = false;
            var all = GetComponentsInChildren<MeshRenderer>().ToList();
            var batchedRenderers = new List<MeshRenderer>();

            foreach (var meshRender in all)
            {
                // batchedRenderers keeps the first renderer seen for each material set. For
                // example, 50 lamps sharing one material list yield a single DynamicBatching
                // component. Each renderer is compared against every kept one.
                if (batchedRenderers.All(x => !EqualMat(x.sharedMaterials, meshRender.sharedMaterials)))
                {
                    batchedRenderers.Add(meshRender);
                    RemoveAll(meshRender, typeof(DynamicBatching));
                    meshRender.gameObject.AddComponent<DynamicBatching>();
                }
            }
        }
    }

    /// <summary>
    /// True only for equal length and equal names at each position, so [Brick, Glass] and [Glass,
    /// Brick] differ.
    /// </summary>
    public static bool EqualMat(Material[] a, Material[] b)
    {
        if (a.Count() != b.Count())
        {
            return false;
        }

        for (int i = 0; i < a.Count(); i++)
        {
            if (RemoveInstanceWord(a[i].name) != RemoveInstanceWord(b[i].name))
            {
                return false;
            }
        }

        return true;
    }

    public static string RemoveInstanceWord(string line)
    {
        // Lets a runtime material copy match its asset, for example "Brick(Instance)" becomes
        // "Brick".
        return line.Trim().Replace("(Instance)", string.Empty);
    }

    void RemoveAll(Component from, Type what)
    {
        // DestroyImmediate is needed here. Destroy is deferred to the end of the frame, so
        // GetComponent would keep returning the same component and the loop would never end.
        while (from.GetComponent(what) != null)
        {
            var component = from.GetComponent(what);
            DestroyImmediate(component);
        }
    }
}
