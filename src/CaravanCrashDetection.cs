/*
 * Forwards the other object of every 2D trigger entry or collision entry to CaravanCollision.
 * Without subscribers, the contact is ignored.
 */
using UnityEngine;

public class CaravanCrashDetection : MonoBehaviour
{
    public delegate void CaravanCollisionHandler(GameObject caravan);
    public event CaravanCollisionHandler CaravanCollision;

    void OnTriggerEnter2D(Collider2D other)
    {
        OnCaravanCollision(other.gameObject);
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        OnCaravanCollision(collision.gameObject);
    }

    void OnCaravanCollision(GameObject caravan)
    {
        if (CaravanCollision != null) CaravanCollision(caravan);
    }
}
