/*
 * Sets each listed renderer's sortingOrder to its configured orderInLayer once, in Awake.
 */
using UnityEngine;

public class RendererOptions : MonoBehaviour
{
    [System.Serializable]
    public class RendererProperty
    {
        public Renderer oRenderer;
        public int orderInLayer;
        public void Initiate()
        {
            oRenderer.sortingOrder = orderInLayer;
        }
    }
    public RendererProperty[] renderers = new RendererProperty[0];

    void Awake()
    {
        for (int i = 0; i < renderers.Length; i++)
        {
            renderers[i].Initiate();
        }
    }

}
