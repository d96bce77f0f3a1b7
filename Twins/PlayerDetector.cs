using System.Collections.Generic;
using UnityEngine;
public class PlayerDetector : MonoBehaviour
{
    public enum Direction
    {
        Right,
        Left,
        Up,
        Down
    }

    public enum Type
    {
        Enemy,
        Shopkeeper,
        Object
    }

    public bool PlayerDetected {get; private set;}

    //Here is how it works. See, in the game, each enemy has a child object called PlayerDetection
    //The PlayerDetection will recieve a message each time trigger colliders collides with it.
    //You need to do these things:
    // 1, type on the inspector what kind of object you are, either enemy or shopkeeper, the thing is if
    //you forget to type it, the default will always be enemy, so remember to do it
    // 2, Go to your animator and input this code on the events tab, you could even choose you animator
    //state:
    //-function name: PlayerDetectedActions.
    // 3, In your enemy script, you need to create two methods, Idle() , for when the enemy  hasnt yet
    //detected the player, and MoveToPlayer() when the playerdetector component belonging
    //to that enemy recieves a call. 
    // Methods parameters are virtual and thus can be overrided by the subclasses.
    [SerializeField] private Direction _direction;
    [SerializeField] private Type _type;
    /// <summary>
    /// One shared list across all detectors; Awake adds and OnDestroy removes, so a destroyed
    /// detector is never queried.
    /// </summary>
    private static List<PlayerDetector> allDetectors = new List<PlayerDetector>();

    /// <summary>
    /// True when any Enemy-type detector has flagged the player; Shopkeeper and Object detectors
    /// never count.
    /// </summary>
    public static bool IsPlayerDetectedByAnyEnemy()
    {
        foreach (var detector in allDetectors)
        {
            if (detector._type == Type.Enemy && detector.PlayerDetected)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Right and Left reach 7 units, Up and Down only 3.
    /// </summary>
    public float GetDetectionRange() {
        if (_direction == Direction.Right || _direction == Direction.Left) return 7f;
        else return 3f;
    }

    void Awake()
    {
        allDetectors.Add(this);
    }

    void OnDestroy()
    {
        allDetectors.Remove(this);
    }
    
    /// <summary>
    /// Called from an animation event. Only an Enemy detector with an Enemy parent sets
    /// PlayerDetected; an Object detector does nothing here.
    /// </summary>
    public void PlayerDetectedActions()
    {
        if(_type == Type.Enemy)
        {
            Enemy enemyParent = GetComponentInParent<Enemy>();

            if (enemyParent != null)
            {
                PlayerDetected = true;
                enemyParent.MoveToPlayer(_direction);
            }
        } 
        else if(_type == Type.Shopkeeper)
        {
            Shopkeeper shopkeeper = GetComponentInParent<Shopkeeper>();

            if (shopkeeper != null)
            {
                shopkeeper.PlayerDetectedActions();
            }
        }
    }
}
