/*
 * A singleton for a message display, with a flag that reports whether its routine is running and a
 * method to clear the text.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public partial class InfoText : Singleton<InfoText>
{
    public bool IsCoroutineRunning
    {
        get
        {
            return isRoutineRunning;
        }
    }

    protected override void Awake()
    {

    }

    public void ClearInfoText()
    {
    }

    /// <summary>
    /// Must be run with StartCoroutine; it finishes after waiting timeToShow seconds.
    /// </summary>
    public IEnumerator InfoTextRoutine(string message)
    {
        yield return new WaitForSeconds(timeToShow);
    }
}
