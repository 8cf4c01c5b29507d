/*
 * Plays a one-shot clip at the target's position, or at the world origin when that option is off,
 * at a volume from 0 to 1.
 */
using UnityEngine;

public class SfxAction : BaseAction
{
    [SerializeField] private AudioClip _audioClip;
    [SerializeField, Range(0f, 1f)] private float _volume = 0.8f;
    [SerializeField] private bool _playAtTargetLocation = true;

    public override void PerformCheckedAction(GameObject sourceGameObject, GameObject targetGameObject)
    {
        var position = _playAtTargetLocation ? targetGameObject.transform.position : Vector3.zero;
        AudioSource.PlayClipAtPoint(_audioClip, position, _volume);
    }
}
