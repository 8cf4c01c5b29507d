/*
 * Waits one fixed-update step after Start, then raises the serialized OnLoaded event.
 */
using System.Collections;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.Events;

public class Preloader : MonoBehaviour
{
    [SerializeField] 
    private UnityEvent OnLoaded;

    IEnumerator Start()
    {
        yield return new WaitForFixedUpdate();
        OnLoaded.Invoke();
    }

}
