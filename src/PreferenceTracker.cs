/*
 * Shows one saved PlayerPrefs value in this object's TMP_Text, once, at Start. The value is shown
 * either as an integer count or, when isFloat is set, as a float number of seconds in clock form.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class PreferenceTracker : MonoBehaviour
{

    private TMP_Text text;
    [SerializeField]
    private string preferenceName;
    [SerializeField]
    private bool isFloat;

    private void Start()
    {
        float savedValue = LoadPreference();
        text = GetComponent<TMP_Text>();
        if (isFloat)
        {
            text.text = FormatTime(savedValue);
        }
        else
        {
            text.text = savedValue.ToString();
        }
    }

    private float LoadPreference()
    {
        if (isFloat)
        {
            return PlayerPrefs.GetFloat(preferenceName, 0);
        }
        else if (preferenceName == "pointsUntilPrestige")
        {
            // A missing pointsUntilPrestige key shows 10000, matching the value ResetStats writes.
            return PlayerPrefs.GetInt(preferenceName, 10000);
        }
        return PlayerPrefs.GetInt(preferenceName, 0);
    }

    private string FormatTime(float totalSeconds)
    {
        TimeSpan timeSpan = TimeSpan.FromSeconds(totalSeconds);
        string formattedTime = "";

        // Hours and minutes appear only when nonzero, and hundredths are truncated from
        // milliseconds. For example, 3725.5 s gives 01:02:05.50, and 65.25 s gives 01:05.25.
        if (timeSpan.Hours > 0)
        {
            formattedTime += string.Format("{0:D2}:", timeSpan.Hours);
        }

        if (timeSpan.Minutes > 0 || timeSpan.Hours > 0)
        {
            formattedTime += string.Format("{0:D2}:", timeSpan.Minutes);
        }

        formattedTime += string.Format("{0:D2}", timeSpan.Seconds);

        formattedTime += string.Format(".{0:D2}", timeSpan.Milliseconds / 10);

        return formattedTime;
    }

}
