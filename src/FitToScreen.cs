/*
 * Stretches this object's sprite once at startup so that it matches the main camera's view in
 * world units.
 */
using UnityEngine;

public class FitToScreen : MonoBehaviour {

    private SpriteRenderer spriteRenderer;
    void Start () {
        spriteRenderer = GetComponent<SpriteRenderer> ();
        if (spriteRenderer == null) {
            return;
        }

        float width = spriteRenderer.sprite.bounds.size.x;
        float height = spriteRenderer.sprite.bounds.size.y;
        float worldScreenHeight = 0f;
        float worldScreenWidth = 0f;

        // In landscape, the height is twice orthographicSize and the width follows the pixel
        // ratio. For example, size 5 at 1920x1080 gives about 17.78 by 10.
        if (Screen.width > Screen.height) {
            worldScreenHeight = Camera.main.orthographicSize * 2;
            worldScreenWidth = (worldScreenHeight / Screen.height) * Screen.width;
        }
        else if (Screen.height >= Screen.width) {
            worldScreenWidth = Camera.main.orthographicSize * 2;
            worldScreenHeight = (worldScreenWidth / Screen.width) * Screen.height;
        }
        // Each axis is scaled on its own, so the sprite's aspect ratio can change.
        transform.localScale = new Vector3 (worldScreenWidth / width, worldScreenHeight / height, 1f);
    }
}
