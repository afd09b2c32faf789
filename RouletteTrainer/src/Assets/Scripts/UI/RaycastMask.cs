/*
 * Filters UI raycasts so a hit counts only where the Image's sprite pixel under the pointer is not
 * fully transparent. IsRaycastLocationValid turns the screen point into a local point and shifts
 * it so it is measured from the rect's bottom-left corner. It then maps that point onto sprite
 * texture pixels, with nine-slice handling for sliced images and plain scaling for the others, and
 * reads the pixel's alpha. The sprite texture must be readable; if the read fails, the component
 * logs an error, removes itself and rejects the hit.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(RectTransform))]
[RequireComponent(typeof(Image))]
public class RaycastMask : MonoBehaviour, ICanvasRaycastFilter
{
    private Image _image;
    private Sprite _sprite;

    void Start()
    {
        _image = GetComponent<Image>();
    }

    public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
    {
        // The sprite is read again on every query, so a swapped sprite is picked up.
        _sprite = _image.sprite;
        RectTransform t = (RectTransform)transform;
        Vector2 localPoint;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(t, sp, eventCamera, out localPoint);
        // Local points are measured from the pivot, and adding pivot × size moves the origin to
        // the bottom-left corner. For example, with width 100, pivot 0.5 and local x -50, the
        // result is 0.
        Vector2 pivotPoint = new Vector2(localPoint.x + t.pivot.x * t.rect.width, localPoint.y + t.pivot.y * t.rect.height);
        Rect spriteRect = _sprite.textureRect;
        Rect rectT = t.rect;
        int x = 0;
        int y = 0;

        switch (_image.type)
        {
            case Image.Type.Sliced:
                Vector4 bo = _sprite.border;
                // Points inside the left border map one to one from the texture's left edge, and
                // points in the right border are counted back from its right edge; only the middle
                // band is stretched.
                if (pivotPoint.x < bo.x)
                {
                    x = Mathf.FloorToInt(spriteRect.x + pivotPoint.x);
                }
                else if (pivotPoint.x > rectT.width - bo.z)
                {
                    x = Mathf.FloorToInt(spriteRect.x + spriteRect.width - (rectT.width - pivotPoint.x));
                }
                else
                {
                    // Example: rect width 200, borders of 10 on each side, sprite width 40 and
                    // point 105 give 10 + 95 / 180 × 20 ≈ 20.6, which floors to 20 past
                    // spriteRect.x.
                    x = Mathf.FloorToInt(spriteRect.x + bo.x + (pivotPoint.x - bo.x) / (rectT.width - bo.x - bo.z) * (spriteRect.width - bo.x - bo.z));
                }
                if (pivotPoint.y < bo.y)
                {
                    y = Mathf.FloorToInt(spriteRect.y + pivotPoint.y);
                }
                else if (pivotPoint.y > rectT.height - bo.w)
                {
                    y = Mathf.FloorToInt(spriteRect.y + spriteRect.height - (rectT.height - pivotPoint.y));
                }
                else
                {
                    y = Mathf.FloorToInt(spriteRect.y + bo.y + (pivotPoint.y - bo.y) / (rectT.height - bo.y - bo.w) * (spriteRect.height - bo.y - bo.w));
                }
                break;
            case Image.Type.Simple:
            case Image.Type.Filled:
            default:
                // The whole rect is scaled onto the texture rect. For example, rect width 200,
                // sprite width 50 and point 100 give spriteRect.x + 25.
                x = Mathf.FloorToInt(spriteRect.x + spriteRect.width * pivotPoint.x / rectT.width);
                y = Mathf.FloorToInt(spriteRect.y + spriteRect.height * pivotPoint.y / rectT.height);
                break;
        }
        try
        {
            Color c = _sprite.texture.GetPixel(x, y);

            // Any alpha above zero, however faint, counts as a hit.
            return c.a > 0;
        }
        catch (UnityException e)
        {
            Debug.LogError("Mask texture not readable, set your sprite to Texture Type 'Advanced' and check 'Read/Write Enabled'. (" + e.Message + ")");
            // Removing the component stops later queries from throwing again, and from then on the
            // image no longer filters hits by pixel.
            Destroy(this);
            return false;
        }
    }
}
