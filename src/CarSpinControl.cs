/*
 * Turns a pointer drag into spin: vertical movement spins about x and horizontal movement about z,
 * both scaled by _effect. Ending the drag zeroes the speed but leaves free mode on.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CarSpinControl : MonoBehaviour, IDragHandler, IEndDragHandler
{
    [SerializeField] private CarSpin _carSpin;
    [SerializeField] private float _effect = 1;

    public void OnDrag(PointerEventData eventData)
    {
        _carSpin.SetSpinSpeed(eventData.delta.y * _effect, 0, eventData.delta.x * _effect);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        _carSpin.SetSpinSpeed(Vector3.zero);
    }
}
