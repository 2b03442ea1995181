/*
 * Scales a list of TextMeshPro texts to a fixed share of a reference text's font size, one frame
 * after downsizeTextSize is called.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class TextDownsizer : MonoBehaviour
{
    public GameObject referenceText;
    public float ratio = 0.7f;
    public List<GameObject> textlist = new List<GameObject>();

    public void downsizeTextSize()
    {
        StartCoroutine(downsizeText());
    }

    private IEnumerator downsizeText()
    {
        // Read before the frame wait; with size 40 and ratio 0.7 every listed text is fixed at 28.
        float textSize = referenceText.GetComponent<TextMeshProUGUI>().fontSize;
        yield return null;
        foreach (GameObject text in textlist)
        {
            // Setting min and max to one value pins the auto size to exactly that value.
            text.GetComponent<TextMeshProUGUI>().fontSizeMin = textSize * ratio;
            text.GetComponent<TextMeshProUGUI>().fontSizeMax = textSize * ratio;
        }
    }
}
