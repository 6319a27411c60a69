using UnityEngine;
using UnityEngine.Rendering;

public class TilemapLightingHelper : MonoBehaviour
{
    public ShadowCastingMode shadowCastingMode;
    public bool receiveShadows = true;

    // Use this for initialization
    void Start ()
    {

    }

    // Update is called once per frame
    void Update ()
    {
        // Set every frame, so changes to the fields take effect while running. This needs a
        // Renderer on the same GameObject.
        this.GetComponent<Renderer>().shadowCastingMode = shadowCastingMode;
        this.GetComponent<Renderer>().receiveShadows = receiveShadows;
    }
}
