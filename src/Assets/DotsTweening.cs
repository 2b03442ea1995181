/*
 * Animates a waiting indicator: every tenth frame a dot is appended until the text holds three,
 * then it restarts at one dot.
 */
using UnityEngine;

public class DotsTweening : MonoBehaviour
{
    [SerializeField] private TMPro.TextMeshProUGUI txt;
    // Update is called once per frame
    void Update()
    {
        if (Time.frameCount % 10 == 0)
        {
            if (txt.text.Length <= 2)
            {
                txt.text += ".";
            }
            else
            {
                txt.text = ".";
            }
        }
    }
}
