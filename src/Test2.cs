/*
 * Edit-mode check: ticking InitforIoc logs this object's OcclisionVisible, destroys it
 * immediately, then logs the lookup again to show the result.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Test2 : MonoBehaviour
{
    public bool InitforIoc = false;
    void Update()
    {
              
        if (InitforIoc)
        {
            InitforIoc = false;

            Debug.Log(GetComponent<OcclisionVisible>());
            DestroyImmediate(GetComponent<OcclisionVisible>());
            Debug.Log(GetComponent<OcclisionVisible>());
        }
    }
}
