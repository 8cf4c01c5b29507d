/*
 * Plays one music track made of several clips back to back. CreatePlayer builds a child object
 * with one AudioSource per clip, and Play starts the first clip and schedules each later one to
 * begin when the previous ends. Fades run as coroutines on a component the caller supplies. A
 * status field tracks Stopped, Playing and Stopping, and a fade-out that reaches zero while
 * Stopping ends in Stop. CreatePlayer must run before the mute, status, volume or play members,
 * since these use the sources or the created object.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class MusicTrack
{
    
    [SerializeField]
    private AudioClip[] _audioClips;
    [SerializeField]
    [Tooltip("Tracks with the same group ID won't stop each other when played")]
    private string _groupID;
    [SerializeField]
    private bool _loopLastClip = true;
    
    private bool _isMuted;
    private TrackStatus _trackStatus;
    private AudioSource[] _sources;
    private GameObject _trackGameObject;
    private string _trackName;
    private int _groupHash;


    public bool IsMuted
    {
        get { return _isMuted; } 
        set
        {
            _isMuted = value;
            for (int i = 0; i < _sources.Length;i ++)
            {
                _sources[i].mute = value;
            }
            
        }
    }
    
    public int GroupID
    {
        get
        {
            if (_groupHash == 0)
            {
                // Zero means the hash is not yet computed. Without a group ID the instance's own
                // hash is used, so the track matches only itself. A named group hashes its string,
                // so tracks with the same group name share an ID.
                _groupHash = string.IsNullOrEmpty(_groupID) ? GetHashCode() : Animator.StringToHash(_groupID);
            }
            return _groupHash;
        }
    }

    public bool IsPlaying
    {
        get { return _trackStatus == TrackStatus.Playing; }
    }

    public TrackStatus TrackStatus
    {
        get { return _trackStatus; }
        set
        {
            // Renames the player object to a name such as "Track Menu<Playing>", so the status
            // shows in the hierarchy.
            _trackGameObject.name = String.Format("{0}<{1}>", _trackName, value.ToString());
            _trackStatus = value;
        }
    }

    public void CreatePlayer(string name, Transform parent = null)
    {
        _trackName = String.Format("Track {0}", name);
        if (_trackGameObject != null)
        {
            // Calling CreatePlayer again replaces the previous player object.
            MonoBehaviour.Destroy(_trackGameObject);
        }
        _trackGameObject = new GameObject(_trackName + "<>");
        _trackGameObject.transform.SetParent(parent, false);

        _sources = new AudioSource[_audioClips.Length];

        for(int i = 0; i < _audioClips.Length; i++)
        {
            var child = new GameObject("Player(" + _audioClips[i].name + ")");
            var audioSource = child.AddComponent<AudioSource>();
            child.transform.SetParent(_trackGameObject.transform, false);
            // Listener pause and listener volume are ignored, so setting AudioListener.pause
            // leaves the music playing.
            audioSource.ignoreListenerPause = true;
            audioSource.ignoreListenerVolume = true;
            audioSource.clip = _audioClips[i];
            audioSource.playOnAwake = false;
            _sources[i] = audioSource;
        }

        TrackStatus = TrackStatus.Stopped;
    }
    
    public void Play(float volume=1f)
    {
        TrackStatus = TrackStatus.Playing;

        double clipPlayDelay = 0;
        for (int i = 0; i < _sources.Length; i++)
        {
            var source = _sources[i];
            // Only the last clip loops, and only when _loopLastClip is set.
            source.loop = _loopLastClip && i == _sources.Length - 1;
            source.volume = volume;
            if (clipPlayDelay <= 0)
            {
                source.Play();
            }
            else
            {
                // Later clips start at the sum of the earlier clip lengths on the DSP clock. With
                // clips of 10 s and 20 s, the second is scheduled 10 s from now.
                source.PlayScheduled(AudioSettings.dspTime + clipPlayDelay);
            }

            // The length in seconds comes from sample count and rate; for example, 441000 samples
            // at 44100 Hz is 10 s.
            var lengthInSeconds = (double)source.clip.samples / source.clip.frequency;
            clipPlayDelay += lengthInSeconds;
        }
    }

    public void Stop()
    {
        TrackStatus = TrackStatus.Stopped;
        for (int i = 0; i < _sources.Length; i++)
        {
            var source = _sources[i];
            source.Stop();
        }
    }

    public void FadeIn(float duration, MonoBehaviour context)
    {
        // A track that is already playing is left as it is; a Stopping or Stopped track restarts
        // from silence.
        if (IsPlaying)
        {
            return;
        }

        Play(0);

        context.StartCoroutine(FadeRoutine(1, duration));
    }

    public void FadeOut(float duration, MonoBehaviour context)
    {
        TrackStatus = TrackStatus.Stopping;
        context.StartCoroutine(FadeRoutine(0, duration));
    }

    public void SetVolume(float volume)
    {
        // A fade-out reaching zero finishes the stop and sets the status to Stopped.
        if (TrackStatus == TrackStatus.Stopping && volume <= 0)
        {
            Stop();            
        }
        for (int i = 0; i < _sources.Length; i++)
        {
            var source = _sources[i];
            source.volume = volume;            
        }
    }

    public float GetVolume()
    {
        // Reads the first source only; Play and SetVolume give every source the same volume.
        return _sources[0].volume;
    }

    private IEnumerator FadeRoutine(float endVolume, float duration, Action completedAction=null)
    {
        // A track already stopped when the routine starts is not faded.
        if (TrackStatus == TrackStatus.Stopped)
        {
            yield break;
        }
        
        var startVolume = GetVolume();

        var endTime = Time.time + duration;
        // Scaled Time.time drives the fade, so it stalls while Time.timeScale is 0.
        while (Time.time < endTime)
        {
            // t is the fraction of time remaining. With a 0.5 s duration and 0.2 s elapsed, t =
            // 0.6 and the volume sits 40% of the way from start to end.
            var t = (endTime - Time.time) / duration;
            var newVolume = Mathf.Lerp(startVolume, endVolume, 1 - t);
            SetVolume(newVolume);
            yield return null;
        }

        // Lands exactly on the end volume. For a fade-out to 0 this also triggers Stop through
        // SetVolume.
        SetVolume(endVolume);
        if (completedAction != null)
        {
            completedAction();
        }
    }
}
