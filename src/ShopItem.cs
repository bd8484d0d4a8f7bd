/*
 * Shared fields for a shop entry: product id (-1 when none is set), price, currency type and
 * display widgets.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopItem : MonoBehaviour
{
    [HideInInspector]
    public int productId = -1;

    protected float price;
    protected DataType.Goods priceType;
    public Text priceText;

    public Image goodsIconImage;
    public Text goodsIconText;
}
