/*
 * Shows a random paint sprite on its "Image" child, tinted by Init, and destroys itself after the
 * "Paint" animation clip's length.
 */
using UnityEngine;

public class EnemyEffect : MonoBehaviour
{
    SpriteRenderer image;
    void Awake()
    {
        image = Gutil.FindChildInParent("Image", transform).GetComponent<SpriteRenderer>();
        image.sprite = Gutil.GetUISpriteByPath("Sprite/Effect/paint0" + Random.Range(1, 6));

        GameObject.Destroy(gameObject, GetComponent<Animation>()["Paint"].length);
    }

    public void Init(Color color)
    {
        image.color = color;
    }
}
