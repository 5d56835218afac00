/*
 * Reveals the sentence in a UI Text one character at a time, using a coroutine started in Start
 * that waits startDelay seconds first. StopTypeWriter ends the run early and shows the full
 * sentence.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Text;
public class UITypewriterEffect : MonoBehaviour
{
    Text mText;
    public float startDelay = 0;
    bool startTyping;
    internal string sentence = "Please use this code to reset the password for the Microsoft account...";
    public float typeDelay = 0.5f;
    // Use this for initialization

    private void Awake()
    {
        mText = GetComponent<Text>();
        mText.horizontalOverflow = HorizontalWrapMode.Wrap;
        mText.verticalOverflow = VerticalWrapMode.Overflow;
    }
    void Start()
    {
        StartTypeWriter();
    }


    IEnumerator SimulateEffect()
    {
        StringBuilder sb = new StringBuilder();
        mText.text = sb.ToString();
        startTyping = true;
        yield return new WaitForSeconds(startDelay);
        // The per-character delay spreads the typing over about 2 seconds whatever the length; 40
        // characters give 0.05 s each.
        float mDelay = 2f / (sentence.Length);
        for (int i = 0; i < sentence.Length; i++)
        {
            sb.Append(sentence[i]);
            mText.text = sb.ToString();
            yield return new WaitForSeconds(mDelay);
        }
        startTyping = false;
    }

    internal void StopTypeWriter()
    {
        // startTyping is set as soon as the coroutine begins, so stopping during the start delay
        // also shows the full text.
        if (startTyping)
        {
            StopAllCoroutines();
            mText.text = sentence;
            startTyping = false;
        }
    }
    internal void StartTypeWriter()
    {
        StartCoroutine(SimulateEffect());
    }
    internal void DisplayText(string mMessage)
    {
        mText.text = mMessage;
    }
}
