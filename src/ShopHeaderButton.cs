using UnityEngine;
using UnityEngine.UI;

public class ShopHeaderButton : MonoBehaviour
{
    public ShopType shopType;
    public Sprite spriteOn;

    public void SetSpriteOn()
    {
        Image image = GetComponent<Image>();
        if (image && spriteOn) image.sprite = spriteOn;
    }
}
