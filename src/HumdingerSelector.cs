/*
 * Shows or hides the game object of the assigned humdinger behaviour.
 */
using UnityEngine;

public class HumdingerSelector : MonoBehaviour
{
    [SerializeField] private MonoBehaviour _humdinger;
    
    public MonoBehaviour Humdinger {
        set { _humdinger = value; }
    }

    public void SetHumdingerActive(bool active) {
        _humdinger.gameObject.SetActive(active);
    }
}
