/*
 * Plays clips by writing per-renderer shader properties: clip range, duration, start time, loop
 * flag and tint. All instances share one static MaterialPropertyBlock that the first Awake
 * creates, so a call before any Awake has no block. Because the block is shared, each write sets
 * every value it needs before SetPropertyBlock, and PlayAnim re-sets _Color from the stored tint
 * for this reason.
 */
using System.Collections.Generic;
using UnityEngine;

public class MBAnimator : MonoBehaviour {

    private Color tintColor;
    public List<MBBakedClipsMeta> clips;

    private static Dictionary<Texture, Material> colorTextureDic = new Dictionary<Texture, Material>();
    private static MaterialPropertyBlock _sharedMaterialPropertyBlock;

    public void ChangeColor(Color tintColor) {
        this.tintColor = tintColor;
        var meshRenderer = GetComponent<MeshRenderer>();
        // Loads this renderer's own values first, so only the colour changes.
        meshRenderer.GetPropertyBlock(_sharedMaterialPropertyBlock);
        _sharedMaterialPropertyBlock.SetColor("_Color", tintColor);
        meshRenderer.SetPropertyBlock(_sharedMaterialPropertyBlock);
    }

    /// <summary>
    /// animId indexes clips. A positive timeOffsetRange moves the start back by a random amount up
    /// to that range, so 0.5 gives a start between now - 0.5 and now.
    /// </summary>
    public void PlayAnim(int animId, bool loop, float timeOffsetRange = 0) {
        float curTime = Time.time;
        if (timeOffsetRange > 0) {
            curTime -= Random.Range(0, timeOffsetRange);
        }

        var meta = clips[animId];
        _sharedMaterialPropertyBlock.SetColor("_Color", tintColor);
        _sharedMaterialPropertyBlock.SetFloat("_ClipBeginV", meta.beginV);
        _sharedMaterialPropertyBlock.SetFloat("_ClipEndV", meta.endV);
        _sharedMaterialPropertyBlock.SetFloat("_ClipDuration", meta.clipDuration);
        _sharedMaterialPropertyBlock.SetFloat("_ClipBeginTime", curTime);
        _sharedMaterialPropertyBlock.SetInt("_ClipIsLoop", loop ? 1 : 0);

        GetComponent<MeshRenderer>().SetPropertyBlock(_sharedMaterialPropertyBlock);

    }

    private void Awake() {
        if (null==_sharedMaterialPropertyBlock) {
           _sharedMaterialPropertyBlock = new MaterialPropertyBlock();
       }
    }

    // Use this for initialization
    void Start() {

    }

}
