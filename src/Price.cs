/*
 * Shows a coin and a gem price on two panels, each with its own localized text.
 */
using UnityEngine;
using UnityEngine.UI;

public class Price : MonoBehaviour
{
	[SerializeField] private GameObject _coinPanel;
	[SerializeField] private GameObject _gemsPanel;
	[SerializeField] private TextLocalizer _coinText;
	[SerializeField] private TextLocalizer _gemsText;
	[SerializeField] private Image _coinIcon;
	[SerializeField] private Image _gemsIcon;


	public void Set(int coin, int gems)
	{
		// A zero amount hides its panel, but its text is still formatted; SetBoth shows both
		// panels even for zero.
		_coinPanel.SetActive(coin != 0);
		_gemsPanel.SetActive(gems != 0);

		_coinText.Format(coin);
		_gemsText.Format(gems);
	}

	public void SetBoth(int coin, int gems)
	{
		_coinPanel.SetActive(true);
		_gemsPanel.SetActive(true);

		_coinText.Format(coin);
		_gemsText.Format(gems);
	}

	public void SetTextSizes(int fontSize)
	{
		_coinText.Text.fontSize = fontSize;
		_gemsText.Text.fontSize = fontSize;
	}
}
