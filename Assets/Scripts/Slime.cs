using UnityEngine;

/// <summary>
/// Carries no behaviour of its own; Start and Update are empty.
/// </summary>
public class Slime : MonoBehaviour
{
    // Start is called before the first frame update
    private void Start()
    {
        
    }

    // Update is called once per frame
    private void Update()
    {
       
    }
  
    
}
