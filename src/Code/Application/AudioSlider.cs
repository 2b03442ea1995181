/*
 * Ties a RangeSlider's upper handle to one exposed AudioMixer parameter, shifted by 80: a slider
 * value of 80 maps to 0 dB and 0 maps to -80 dB.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI.Extensions;

public class AudioSlider : MonoBehaviour
{
    public AudioMixer mixer;
    public string group;

    [SerializeField]
    private RangeSlider slider;

    // Start is called before the first frame update

    private void Start()
    {
        float volume;
        mixer.GetFloat(group, out volume);
        slider.SetValueWithoutNotify(0f, volume + 80);
    }

    public void changeVolume(float minVolume, float maxVolume)
    {
        // Only the upper handle is used; for example, 60 becomes -20.
        maxVolume -= 80;
        mixer.SetFloat(group, maxVolume);
    }
}
