/*
 * IVisible that activates or deactivates the GameObject of each listed behaviour.
 */
using System.Collections.Generic;
using UnityEngine;

public class VisibleObjectUi : MonoBehaviour, IVisible
{
    public List<MonoBehaviour> Objects;

    public void Hide()
    {
        // Deactivating a GameObject also disables that object's own scripts until it is shown
        // again.
        Objects.ForEach(x => x.gameObject.SetActive(false));
    }

    public void Show()
    {
        Objects.ForEach(x => x.gameObject.SetActive(true));
    }
}
