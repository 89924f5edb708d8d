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

    /// <summary>The tab's button: lights the tab and asks the header for its shop.</summary>
    public void Click()
    {
        SetSpriteOn();
        ShopHeaderButtons header = GetComponentInParent<ShopHeaderButtons>();
        if (header && header.setShopAction != null) header.setShopAction(shopType);
    }
}
