/*
 * After a one-second wait, runs the BooleanCommandStack found on the same GameObject.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ColliderDuration : MonoBehaviour
{
    IEnumerator WaitToSwitchOffCollider()
    {
        yield return new WaitForSeconds(1f);
        BooleanCommandStack stack = GetComponent<BooleanCommandStack>();
        stack.RunCommand();
    }
}
