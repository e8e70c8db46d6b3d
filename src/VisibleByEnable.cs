/*
 * On enable, calls Show on an IVisible component on the same object, if there is one.
 */
using UnityEngine;

public class VisibleByEnable : MonoBehaviour
{
    void OnEnable()
    {
        var tmp = GetComponent<IVisible>();

        if (tmp != null)
        {
            tmp.Show();
        }
    }
}
