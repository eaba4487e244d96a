using UnityEngine;
using Assets.GameLogic.GameModules.ShopModule;

/// <summary>
/// One commodity row of a shop list: the item's cell, name and price; a tap asks to buy it.
/// </summary>
public class ShopItem : MonoBehaviour
{
    public ShopCell ShopCell;
    public UILabel NameLabel;
    public UILabel PriceLabel;

    private Commodity _comm;

    public void ShowItem(Commodity comm)
    {
        _comm = comm;
        ShopCell.CellObject = comm.Item;
        NameLabel.text = comm.Item.Data.name;
        PriceLabel.text = comm.Item.Data.buyPrice.ToString();
    }

    private void OnClick()
    {
        if (_comm != null && AGShopView.Instance != null && AGShopView.Instance.Opened())
        {
            AGShopView.Instance.SwitchHint(AGShopView.HintType.BuyConsume, _comm.Item);
        }
    }
}
