/*
 * Tiles a sprite: the object is scaled to the sprite's size times tilesX and tilesY, and those
 * counts go to the shader as _RepeatX and _RepeatY. This happens every frame while enabled; on
 * disable, both counts return to 1.
 */
using UnityEngine;

public class SpriteTile : MonoBehaviour
{
    private SpriteRenderer spriteRenderer;

    public float tilesX = 1f;
    public float tilesY = 1f;

    private void OnEnable()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        UpdateTiles(true);
    }

    private void OnDisable()
    {
        UpdateTiles(false);
    }

    private void Update()
    {
        UpdateTiles(true);
    }

    private void UpdateTiles(bool enabled)
    {
        Vector3 spriteSize = spriteRenderer.sprite.bounds.size;
        float rx = enabled ? tilesX : 1.0f;
        float ry = enabled ? tilesY : 1.0f;
        transform.localScale = new Vector3(spriteSize.x * rx, spriteSize.y * ry, 1);

        MaterialPropertyBlock block = new MaterialPropertyBlock();
        // Reading the existing block first keeps the renderer's other per-renderer values and
        // leaves the shared material untouched.
        spriteRenderer.GetPropertyBlock(block);
        block.SetFloat("_RepeatX", rx);
        block.SetFloat("_RepeatY", ry);
        spriteRenderer.SetPropertyBlock(block);
    }
}
