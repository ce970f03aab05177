/*
 * Caches the VideoPlayer and its frame count; SetSpeed passes its value straight to playback
 * speed.
 */
using UnityEngine;
using UnityEngine.Video;

public class VideoScrubScript : MonoBehaviour
{
    VideoPlayer _player;
    float _duration;

    private void Start()
    {
        _player = GetComponent<VideoPlayer>();
        _duration = _player.frameCount;
    }

    public void SetSpeed(float pos)
    {
        _player.playbackSpeed = pos;
    }
}
