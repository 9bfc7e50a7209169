/*
 * Fades shared audio out when gameplay starts and back in when destroyed.
 */
using Assets.Scripts.Audio;
using UnityEngine;

public class GameplayController : MonoBehaviour {
    void Start () {
        AudioPlayer.Instance.FadeOut();
    }

    private void OnDestroy()
    {
        AudioPlayer.Instance.FadeIn();
    }
}
