/*
 * Plays sounds through one AudioSource, either a clip picked by index from a list or one of four
 * named clips. Each call swaps the source's clip and restarts playback, which cuts off any sound
 * already playing.
 */
using System.Collections.Generic;
using UnityEngine;

public class AudioPlayer : MonoBehaviour
{
    public List<AudioClip> Clip = new List<AudioClip>();

    public AudioSource Audio;

    public AudioClip Click;
    public AudioClip Wrong;
    public AudioClip Right;
    public AudioClip Back;



    public void PlaySound(int index)
    {
        Audio.clip = Clip[index];
        Audio.Play();
    }
    public void PlayClick()
    {
        Audio.clip = Click;
        Audio.Play();
    }
    public void PlayWrong()
    {
        Audio.clip = Wrong;
        Audio.Play();
    }
    public void PlayRight()
    {
        Audio.clip = Right;
        Audio.Play();
    }
    public void PlayBack()
    {
        Audio.clip = Back;
        Audio.Play();
    }
}
