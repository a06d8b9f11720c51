using UnityEngine;

/// <summary>
/// Sets the sorting order of the renderers of its object, such as a particle system's.
/// </summary>
public class SortingLayerExposed : MonoBehaviour {

    public void UpdateOrder(int order) {
        foreach (Renderer currentRenderer in GetComponentsInChildren<Renderer>()) {
            currentRenderer.sortingOrder = order;
        }
    }
}
