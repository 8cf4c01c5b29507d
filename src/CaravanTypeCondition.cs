/*
 * Stores a caravan type but inherits the base IsMet, which returns false.
 */
using UnityEngine;

public class CaravanTypeCondition : Condition {
    [SerializeField]
    private CaravanType _caravanType;
}
