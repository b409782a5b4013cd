using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public class AudioManager : MonoBehaviour
{
    [SerializeField] Slider musicSlider;  // Music volume slider
    [SerializeField] Slider SFXSlider;  // SFX volume slider
    [SerializeField] AudioMixer mixer;  // Audio mixer to an audio manager
    [SerializeField] public AudioSource testSound;  // Audio source for testing sounds
    [SerializeField] AudioSource musicSound;  // Audio source for music
    
    private void Awake() {
        //Initializes volumes
        musicSlider.SetValueWithoutNotify(GameManager.musicLevel);
        SFXSlider.SetValueWithoutNotify(GameManager.SFXLevel);
        musicSound.Play();
        
        //Subscribing methods to the listener of each slider
        musicSlider.onValueChanged.AddListener(setMusicLevel);
        SFXSlider.onValueChanged.AddListener(setSFXLevel);
    }

    //Method to change music volume and play a test sound
    void setMusicLevel(float value) {
        GameManager.musicLevel = value; // Updates the global music volume within GameManager
        mixer.SetFloat("MusicLevel", Mathf.Log10(value) * 20f);  // Changes the preconfigured mixer's volume
        testSound.volume = value;
        testSound.Play();
    }
    
    //Method to change sfx volume and play a test sound
    void setSFXLevel(float value) {
        GameManager.SFXLevel = value;
        mixer.SetFloat("SFXLevel", Mathf.Log10(value) * 20f);
        testSound.volume = value;
        testSound.Play();
    }
}
