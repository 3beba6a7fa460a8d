/*
 * Shows a speech bubble object with the given TextMeshPro text, or hides it. Callers decide the
 * timing.
 */
using TMPro;
using UnityEngine;

public class RacoonSpeech : MonoBehaviour
{
    [SerializeField] private GameObject _speechBubble;
    [SerializeField] private TextMeshPro _SpeechBubbleText;

    public void DisplaySpeechBubble(string text)
    {
        _speechBubble.SetActive(true);
        _SpeechBubbleText.text = text;
    }

    public void HideSpeechBubble()
    {
        _speechBubble.SetActive(false);
    }
}
