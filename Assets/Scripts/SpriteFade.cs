/*
 * Waits two seconds when run as a coroutine, then destroys its GameObject.
 */
using System.Collections;
using UnityEngine;

public class SpriteFade : MonoBehaviour
{
    public IEnumerator SlowFadeRoutine()
    {
        yield return new WaitForSeconds(2f);
        Destroy(this.gameObject);    
    }
}
