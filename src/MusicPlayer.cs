/*
 * Owns the menu, game and workshop music tracks. Awake builds an audio player for each and applies
 * the starting mute state, and the public Play methods cross-fade to a track through the shared
 * current-track field. A switch is ignored when the current track shares the new track's group ID,
 * so grouped tracks keep playing without restarting.
 */
using System.Collections.Generic;
using UnityEngine;

public class MusicPlayer : MonoBehaviour
{
    [SerializeField]
    private MusicTrack _menuTrack;
    [SerializeField]
    private bool _startMuted;
    [SerializeField]
    private MusicTrack _workshopTrack;
    [SerializeField]
    private MusicTrack _gameTrack;

    private MusicTrack _playingTrack;
    private List<MusicTrack> _allTracks;
    private bool _isMuted;
    
    public bool IsMuted
    {
        get { return _isMuted;}
        set
        {
            // Pushes the flag to every track, so it needs Awake to have filled _allTracks and each
            // track's player to exist.
            for (int i = 0; i < _allTracks.Count; i++)
            {
                _allTracks[i].IsMuted = value;
            }

            _isMuted = value;
        }
    }

    public MusicTrack CurrentTrack
    {
        get { return _playingTrack; }
    }

    private void Awake()
    {
        _allTracks = new List<MusicTrack>(3);

        CreatePlayerForTrack(_menuTrack, "Menu", transform);
        CreatePlayerForTrack(_gameTrack, "Game", transform);
        CreatePlayerForTrack(_workshopTrack, "Workshop", transform);

        // Runs after the players are created, because each track's mute setter walks its audio
        // sources.
        IsMuted = _startMuted;
    }

    public void PlayMenuTrack()
    {
        CrossFadeTrack(_menuTrack);
    }

    public void PlayWorkshopTrack()
    {
        CrossFadeTrack(_workshopTrack);
    }

    public void PlayGameTrack()
    {
        CrossFadeTrack(_gameTrack);
    }


    private void CreatePlayerForTrack(MusicTrack track, string name, Transform parent)
    {
        track.CreatePlayer(name, parent);
        _allTracks.Add(track);
    }

    private void PlayTrack(MusicTrack track)
    {
        if (_playingTrack != null)
        {
            if (_playingTrack.GroupID == track.GroupID)
            {
                return;
            }

            if (_playingTrack.IsPlaying)
            {
                // Stops at once, unlike CrossFadeTrack, which fades the old track out.
                _playingTrack.Stop();
            }
        }

        _playingTrack = track;
        track.Play();
    }

    private void CrossFadeTrack(MusicTrack track, float duration=0.5f)
    {
        if (_playingTrack != null)
        {
            // Within the same group, the current track keeps playing and _playingTrack stays
            // unchanged.
            if (_playingTrack.GroupID == track.GroupID)
            {
                return;
            }

            if (_playingTrack.IsPlaying)
            {
                // The fade coroutines run on this component, so deactivating its GameObject or
                // destroying it stops them.
                _playingTrack.FadeOut(duration, this);
            }

        }
        _playingTrack = track;
        track.FadeIn(duration, this);
    }
}
