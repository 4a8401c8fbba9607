using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public class AudioManager : MonoBehaviour
{

    [SerializeField] private AudioMixer masterMixer;
    [SerializeField] private Slider masterVolumeSlider;
    
    private Dictionary<AudioType, string> _audioDict = new Dictionary<AudioType, string>();


    private void Start()
    {
        // Start runs after OnEnable, so the dictionary is empty during the first OnEnable.
        _audioDict.Add(AudioType.Master, "MasterVolume");
        _audioDict.Add(AudioType.Music, "MusicVolume");
        _audioDict.Add(AudioType.SFX, "SFXVolume");
    }

    private void OnEnable()
    {
        masterMixer.GetFloat("MasterVolume", out float masterVolume);
        //se inicializa a como estaba el valor del master volumen, se pone que sea del volumen en dB al del 0-1
        masterVolumeSlider.value = Mathf.Pow(10, masterVolume / 20.0f);
    }


    //esto se llama en el slider, pq es un event system onValueChange() dinamico, si lo pones estatico no te jta este parametro para pasarlo.
    public void ChangeVolume(float volume)
    {
        // Log10(0) is negative infinity, so the slider minimum should stay above 0; 0.5 gives
        // about -6 dB.
        masterMixer.SetFloat("MasterVolume",Mathf.Log10(volume) * 20);
    }

    public float GetValue(AudioType type)
    {
        // Throws for an AudioType that was not added in Start.
        masterMixer.GetFloat(_audioDict[type], out float value);
        return Mathf.Pow(10, value/20.0f);
    }
}
