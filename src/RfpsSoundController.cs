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

    /// <summary>
    /// The first controller outlives level loads, so a sound asked for just before a load still
    /// plays; one that a reloaded level brings removes itself.
    /// </summary>
    void Awake()
    {
        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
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
