/*
 * Tints the zone's renderer and its shadow mesh through property blocks and drops the shadow mesh
 * slightly below the zone.
 */
using UnityEngine;

public class EndGameZone : MonoBehaviour {

    public Color Color;
    public Color ShadowColor;
    private MaterialPropertyBlock propBlock;
    public MeshFilter ShadowMesh;

    public void FN_init() {
        propBlock = new MaterialPropertyBlock();
        // Reading the current block first keeps any other per-renderer overrides, so only _Color
        // changes.
        GetComponent<Renderer>().GetPropertyBlock(propBlock);
        propBlock.SetColor("_Color", Color);
        GetComponent<Renderer>().SetPropertyBlock(propBlock);
        MaterialPropertyBlock shadowBlock = new MaterialPropertyBlock();
        ShadowMesh.GetComponent<Renderer>().GetPropertyBlock(shadowBlock);
        shadowBlock.SetColor("_Color", ShadowColor);
        ShadowMesh.GetComponent<Renderer>().SetPropertyBlock(shadowBlock);
        // The shadow mesh drops by a thirtieth of the collider's height, so a height of 3 lowers
        // it by 0.1.
        ShadowMesh.transform.localPosition -= Vector3.up * GetComponent<BoxCollider>().size.y / 3f * 0.1f;
    }
}
