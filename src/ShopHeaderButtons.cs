/*
 * Holds the tab buttons and setShopAction, which each ShopHeaderButton's Click invokes with its
 * ShopType.
 */
using System;
using UnityEngine;

public class ShopHeaderButtons : MonoBehaviour
{
    public ShopHeaderButton[] buttons;
    public Action<ShopType> setShopAction;
}
