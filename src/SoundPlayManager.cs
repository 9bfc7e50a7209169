/*
 * Publishes the last awoken instance statically and, at Start, loads the "button_press" clip into
 * its own AudioSource.
 */
using UnityEngine;

public class SoundPlayManager : MonoBehaviour
{
    public static SoundPlayManager instance;
    public AudioSource buttonClickSound;
    private void Awake(){
        instance = this;
    }
    // Use this for initialization
    public void Start()
    {
        buttonClickSound = GetComponent<AudioSource>();
        buttonClickSound.clip = Resources.Load("button_press") as AudioClip;
    }
}
