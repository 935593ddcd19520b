using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Sets one audio source volume from a saved key, or drives a slider that writes it back.
/// </summary>
public class VolumeAdjuster : MonoBehaviour
{

    [SerializeField]
    private AudioSource source;

    [SerializeField]
    private string preferenceName;

    [SerializeField]
    private Slider volumeSlider;

    public void AdjustVolume(float volume)
    {
        source.volume = volume;
        // Value is not saved to disk here; it relies on a later PlayerPrefs.Save.
        PlayerPrefs.SetFloat(preferenceName, volume);
    }

    // Start is called before the first frame update
    void Start()
    {
        // If preferenceName is not null and volumeSlider is null, load float
        if (preferenceName != null && volumeSlider == null)
        {
            // Without a slider the stored volume goes straight to the source; missing keys give
            // full volume.
            source.volume = PlayerPrefs.GetFloat(preferenceName, 1f);
        }
        // Else if preferenceName is not null and volumeSlider is not null, assign volumeSlider value to corresponding float
        else if (preferenceName != null && volumeSlider != null)
        {
            // Setting the slider value may fire its change event and call AdjustVolume.
            volumeSlider.value = PlayerPrefs.GetFloat(preferenceName, 1f);
        }
        
    }
}
