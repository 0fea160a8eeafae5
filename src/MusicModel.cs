/*
 * Shared holder for the current music's file path and AudioClip.
 */
using UnityEngine;
using TorvoNo.MVC;

public class MusicModel : Model {
    public MusicModel()
    {

    }

    public string CurrentMusicPath { get; set; }  
    public AudioClip CurrentAudioClip { get; set; }

    
}
