using UnityEngine;

/// <summary>
/// It has no members. Presence of the component can serve as a marker on the object.
/// </summary>
public class DoesNotDropItems : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
