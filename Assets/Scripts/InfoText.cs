/*
 * Singleton that shows a message on a text object for two seconds and then clears and hides it;
 * other code reads IsCoroutineRunning so it does not start a second message while one is showing.
 */
using UnityEngine;
using System.Collections;

public class InfoText : Singleton<InfoText>
{
    [SerializeField] private GameObject infoTextObject;

    public bool IsCoroutineRunning { get; private set; } = false;

    protected override void Awake()
    {
        base.Awake();
    }

    public void ClearInfoText()
    {
        if(IsCoroutineRunning)
        {
            StopAllCoroutines();
            IsCoroutineRunning=false;
        }    
        infoTextObject.GetComponent<TMPro.TMP_Text>().text = ""; 
    }

    public IEnumerator InfoTextRoutine(string message)
    {
        IsCoroutineRunning = true;

        infoTextObject.SetActive(true);
        infoTextObject.GetComponent<TMPro.TMP_Text>().text = message; 
        
        // WaitForSecondsRealtime counts unscaled time, so the message still clears when
        // Time.timeScale is zero.
        yield return new WaitForSecondsRealtime(2);

        infoTextObject.GetComponent<TMPro.TMP_Text>().text = "";
        infoTextObject.SetActive(false);

        IsCoroutineRunning = false;
    }
}
