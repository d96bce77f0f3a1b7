using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class KnockBack : MonoBehaviour
{
    public bool GettingKnockedBack
    {
        get
        {
            return gettingKnockedBack;
        }
    }

    public void GetKnockedBack(Transform damageSource, float knockBackThrust)
    {
    }

    private IEnumerator KnockRoutine()
    {
        // The flag stays true for knockBackTime seconds, then clears.
        gettingKnockedBack = true;
        yield return new WaitForSeconds(knockBackTime);

        gettingKnockedBack = false;
    }
}
