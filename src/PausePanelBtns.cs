using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class PausePanelBtns : MonoBehaviour
{
    //Variables to manage the correct execution between musics that are played
    public bool isPlaying;
    public AudioSource clip;

    public GameObject panel;

    private void Update() {

        //play music on levelsList panel
        if (clip.isPlaying && !isPlaying) {
            isPlaying = true;
            StartCoroutine(playSoundAndDissapear(panel));
        }
    }
    
    //Gets the audio source playing and waits until it ends to dissapear the gameobject (only for levelsList panel)
    IEnumerator playSoundAndDissapear(GameObject go) {
        while (clip.isPlaying) {
            yield return null;
        }
        if(go != null) {
            go.SetActive(false);
            isPlaying = false;
        }
    }
}
