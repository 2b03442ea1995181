/*
 * Lets UI events play a named sound through the shared AudioController.
 */
using Audio;
using UnityEngine;

public class ButtonSound : MonoBehaviour
{
    public void play(string sound)
    {
        AudioController.getInstance().PlaySound(sound);
    }
}
