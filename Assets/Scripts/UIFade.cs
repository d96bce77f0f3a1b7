/*
 * Fades a full-screen Image's alpha toward 1 for black or 0 for clear. Start begins with a fade to
 * clear. Each call starts its own coroutine, and each frame that coroutine steps alpha until it
 * matches the target.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIFade : Singleton<UIFade>
{
    private Image img;

    //Start is called before the first frame update
    void Start()
    {
        img = GetComponent<Image>();
        FadeToClear();
    }

    public void FadeToBlack()
    {
        StartCoroutine(FadeRoutine(1));
    }

    public void FadeToClear()
    {
        StartCoroutine(FadeRoutine(0));   
    }

    IEnumerator FadeRoutine(float targetAlpha)
    {
        while (!Mathf.Approximately(img.color.a, targetAlpha))
        {
            // Uses unscaled time so the fade still runs when Time.timeScale is 0. Alpha moves at
            // most 1 per second, so going from 1 to 0 takes about one second.
            float alpha = Mathf.MoveTowards(img.color.a, targetAlpha, Time.unscaledDeltaTime);
            img.color = new Color(img.color.r, img.color.g, img.color.b, alpha);
            yield return null;
        }
    }
}
