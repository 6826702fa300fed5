using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the game's one-shot sounds on one source and its music on another.
/// </summary>
public class RfpsSoundController : MonoBehaviour
{
    public enum SoundType
    {
        Click,
        GamePlay
    }

    public static RfpsSoundController Instance;

    [SerializeField] private AudioSource soundSource;
    [SerializeField] private AudioSource musicSource;
    /// <summary>
    /// One clip per SoundType, indexed by its value: Click at 0, GamePlay at 1.
    /// </summary>
    [SerializeField] private List<AudioClip> clips;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Plays the clip once, over whatever the sound source is already playing.
    /// </summary>
    public void PlaySound(SoundType type)
    {
        soundSource.PlayOneShot(clips[(int)type]);
    }

    /// <summary>
    /// Replaces the music source's clip and plays it on a loop.
    /// </summary>
    public void PlayMusic(SoundType type)
    {
        musicSource.clip = clips[(int)type];
        musicSource.loop = true;
        musicSource.Play();
    }
}
