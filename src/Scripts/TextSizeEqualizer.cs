/*
 * Gives a list of TextMeshPro texts one shared font size, the smallest that auto sizing picks for
 * any of them. It first widens every size range, waits one frame for the layout to size each text,
 * then pins all of them to that minimum.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class TextSizeEqualizer : MonoBehaviour
{
    public List<GameObject> textlist = new List<GameObject>();

    public void equalizeTextSize()
    {
        StartCoroutine(equalizeText());
    }

    private IEnumerator equalizeText()
    {
        // Stays 1000 for an empty list, and then nothing is pinned.
        float minSize = 1000f;
        foreach (GameObject text in textlist)
        {
            text.GetComponent<TextMeshProUGUI>().fontSizeMin = 1f;
            text.GetComponent<TextMeshProUGUI>().fontSizeMax = 1000f;
        }

        // Gives TextMeshPro a frame to recompute each auto size within the widened range.
        yield return null;

        foreach (GameObject text in textlist)
        {
            // With sizes 36, 24 and 30 the result is 24, so every text fits its box.
            if (text.GetComponent<TextMeshProUGUI>().fontSize < minSize)
            {
                minSize = text.GetComponent<TextMeshProUGUI>().fontSize;
            }
        }

        foreach (GameObject text in textlist)
        {
            text.GetComponent<TextMeshProUGUI>().fontSizeMin = minSize;
            text.GetComponent<TextMeshProUGUI>().fontSizeMax = minSize;
        }
    }
}
