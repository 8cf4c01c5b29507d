/*
 * Shows the current humdinger's energy as an image fill and its localized name in a panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class HumdingerEnergyUI : MonoBehaviour
{
    [SerializeField]
    private GameState _gameState;

    [SerializeField]
    private HumdingerEnergy _humdingerEnergy;

    [SerializeField]
    private AnimationCurve _fillAmountLookup;

    [SerializeField]
    private Image _fillImage;

    [SerializeField]
    private Text _humdignerName;

    [SerializeField]
    private Color _sufficientEnergyColor = Color.white;

    [SerializeField]
    private Color _lowEnergyColor = Color.red;

    [SerializeField]
    private PanelTransition _panelTransition;

    public HumdingerEnergy HumdingerEnergy
    {
        set { _humdingerEnergy = value; }
    }

    private void LateUpdate()
    {
        if (_humdingerEnergy != null)
        {
            // LateUpdate runs after every Update, so the fill reflects this frame's recharge, and
            // the curve maps energy to fill amount.
            _fillImage.fillAmount = _fillAmountLookup.Evaluate(_humdingerEnergy.Energy);
            _fillImage.color = _humdingerEnergy.HasLowEnery ? _lowEnergyColor : _sufficientEnergyColor;
        }
    }

    public void Show()
    {
        _panelTransition.Show();
        _humdignerName.text = Localizer.Localize(_gameState.CurrentHumdinger.Name);
    }

    public void Hide()
    {
        _panelTransition.Hide();
    }
}
