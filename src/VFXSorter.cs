/*
 * Sets one sorting layer and sorting order on the renderers of this particle system and its child
 * systems. The work runs in Awake, and ExecuteInEditMode makes it run in the editor too. Later
 * edits to the fields take effect only on the next Awake.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class VFXSorter : MonoBehaviour
{

    public int sortingOrder;
    public string[] sortingLayers;
    public string sortingLayer = "Default";
    /// <summary>
    /// Filled once in Awake and never cleared.
    /// </summary>
    readonly List<Renderer> _allRenderers = new List<Renderer>();

    private void Awake()
    {
        GetAllRenderers();
        SetRenderingLayerProperties();
    }

    void SetRenderingLayerProperties()
    {
        foreach (var rend in _allRenderers)
        {
            rend.sortingLayerName = sortingLayer;
            rend.sortingOrder = sortingOrder;
        }
    }

    void GetAllRenderers()
    {
        var root = GetComponent<ParticleSystem>();
        // GetComponentsInChildren includes this object's own component, so the root renderer can
        // appear twice; each entry gets the same values.
        var all = GetComponentsInChildren<ParticleSystem>();
        if (root != null)
        {
            _allRenderers.Add(gameObject.renderer);
        }
        foreach (var p in all)
        {
            _allRenderers.Add(p.renderer);
        }
    }
}
