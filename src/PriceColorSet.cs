/*
 * Asset holding the coin, gem and background colours applied to price widgets.
 */
using UnityEngine;
using UnityEngine.UI;

public class PriceColorSet : ScriptableObject
{
	public Color CoinColor;
	public Color GemColor;
	public Color BackgroundColor;
}
