/*
 * An asset describing how a shop button looks: which in-game currency price to show, the icon,
 * colors, title size and sort order. ShopItemButton.Set applies it.
 */
using UnityEngine;

public class ShopItemSkin : ScriptableObject
{
    public enum CurrencyDisplay
    {
        None,
        Coins,
        Gems,
        Both
    }

    public CurrencyDisplay Currency = CurrencyDisplay.None;

    public Sprite Icon;

    public Color BackgroundColor = Color.white;

    public Color IconBackgroundColor = Color.white;

    public Color IconColor = Color.white;

    public Color TitleColor = Color.white;

    public int TitleSize = 51;

    public int SortOrder = -1;
}
