/*
 * Each frame tests whether the player is in range, inside a cone around the facing direction and
 * not behind an obstacle, then acts on the result by detector type. Enabled enemy detectors share
 * a static list, and any change among them recomputes the PlayerController combat flag from the
 * whole list. Shopkeeper detectors update the shop prompt every frame and open the shop on the
 * interact action while the player is detected; object detectors only log.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;

public class PlayerDetector : MonoBehaviour
{
    /// <summary>
    /// Shared by all instances; holds only enemy-type detectors, added on enable and removed on
    /// disable or destroy.
    /// </summary>
    private static List<PlayerDetector> activeEnemyDetectors = new List<PlayerDetector>();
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

    [Header("Detection Settings")]
    [SerializeField] private float detectionRange = 5f;
    [SerializeField] private float detectionAngle = 60f;
    [SerializeField] private Direction detectionDirection = Direction.Right;
    [SerializeField] private LayerMask obstacleMask;
    [SerializeField] private Type detectorType = Type.Object;

    public bool PlayerDetected { get; private set; } = false;
    private Transform player;
    private PlayerControls playerControls;
    private Shopkeeper shopkeeper;

    /// <summary>
    /// Set once in Start from detectorType; the per-frame and interaction branches compare this
    /// string instead of the enum.
    /// </summary>
    private string detectorTypeString;

    private const string ENEMY_TEXT = "Enemy";
    private const string SHOPKEEPER_TEXT = "Shopkeeper";
    private const string OBJECT_TEXT = "Object";

    private void Awake()
    {
        // Each detector owns its own PlayerControls, which is enabled and disabled along with this
        // component and disposed when it is destroyed.
        playerControls = new PlayerControls();
        if (detectorType == Type.Shopkeeper)
            shopkeeper = GetComponent<Shopkeeper>();

        // Needs an object named exactly Player when this awakes; if that transform is later
        // destroyed, detection returns false.
        player = GameObject.Find("Player").transform;
        PlayerDetected = false;
    }

    private void OnEnable()
    {
        playerControls.Enable();
        if (detectorType == Type.Enemy && !activeEnemyDetectors.Contains(this))
        {
            activeEnemyDetectors.Add(this);
        }
    }

    private void OnDisable()
    {
        playerControls.Disable();
        if (detectorType == Type.Enemy && activeEnemyDetectors.Contains(this))
        {
            activeEnemyDetectors.Remove(this);
        }
        // Recomputed after leaving the list, so a disabled enemy that saw the player no longer
        // holds the player in combat.
        UpdatePlayerCombatState();
    }
    private void OnDestroy()
    {
        if (detectorType == Type.Enemy && activeEnemyDetectors.Contains(this))
        {
            activeEnemyDetectors.Remove(this);
        }
        UpdatePlayerCombatState();
        // Releases the input actions created in Awake; OnDisable has normally disabled them by
        // this point.
        playerControls.Dispose();
    }

    private void Start()
    {
        detectorTypeString = GetDetectorType();
        // The performed callback fires only while playerControls is enabled, which tracks this
        // component's enabled state.
        playerControls.Interaction.MainInteract.performed += _ => TryAction();
    }

    private void Update()
    {
        bool previousDetectionState = PlayerDetected;

        PlayerDetected = IsPlayerInDetectionArea();

        if (detectorType == Type.Enemy && previousDetectionState != PlayerDetected)
            UpdatePlayerCombatState();

        PerformOnPlayerDetect();
    }

    public static bool IsPlayerDetectedByAnyEnemy()
    {
        foreach (PlayerDetector detector in activeEnemyDetectors)
        {
            if (detector != null && detector.PlayerDetected)
            {
                return true;
            }
        }
        return false;
    }

    private void UpdatePlayerCombatState()
    {
        // The flag is rebuilt from the whole list, so one enemy losing sight does not end combat
        // while another still sees the player.
        Singleton<PlayerController>.Instance.InCombat = IsPlayerDetectedByAnyEnemy();
    }

    private bool IsPlayerInDetectionArea()
    {
        bool isDetected = false;

        if (player == null)
            return false;

        Vector2 directionToPlayer = player.position - transform.position;
        float distanceToPlayer = directionToPlayer.magnitude;

        ///First check if he is in radius
        if (distanceToPlayer > detectionRange)
            return isDetected;

        // Normalizing after the range test keeps distanceToPlayer for the raycast length; the
        // angle test uses half the cone, so detectionAngle 60 accepts up to 30 degrees off the
        // facing direction.
        directionToPlayer.Normalize();

        ///Then check at what angle is this and if in angle of enemy's vision, then set player detection as true
        if (Vector2.Angle(GetDetectionDirection(), directionToPlayer) > detectionAngle / 2f)
            return isDetected;

        ///Check if obstacles are in the way
        RaycastHit2D hit = Physics2D.Raycast(transform.position, directionToPlayer, distanceToPlayer, obstacleMask);

        // Any collider on obstacleMask along the ray blocks sight; the ray stops at the player's
        // distance, so obstacles beyond the player do not count.
        if (hit.collider != null)
            return isDetected;

        return true;
    }

    private void PerformOnPlayerDetect()
    {
        // Runs every frame, so a shopkeeper gets PlayerDetectedActions on each frame while
        // detected and has its shop text hidden on each frame otherwise.
        if (PlayerDetected)
        {
            if (detectorTypeString == SHOPKEEPER_TEXT)
            {
                shopkeeper.PlayerDetectedActions();
            }
        }
        else
        {
            if (detectorTypeString == SHOPKEEPER_TEXT)
            {
                shopkeeper.ShopTextVisible(false);
            }
        }
    }

    private void TryAction()
    {
        if (PlayerDetected)
        {
            if (detectorTypeString == SHOPKEEPER_TEXT)
            {
                shopkeeper.OpenShop();
            }
            if(detectorTypeString == OBJECT_TEXT)
            {
                Debug.Log("Performed Object action!");
            }
        }
    }

    #region Utility Methods
    /// <summary>
    /// Unit vector shared by the angle test and the gizmo; any unknown value falls back to right.
    /// </summary>
    private Vector2 GetDetectionDirection()
    {
        switch (detectionDirection)
        {
            case Direction.Right:
                return Vector2.right;
            case Direction.Left:
                return Vector2.left;
            case Direction.Up:
                return Vector2.up;
            case Direction.Down:
                return Vector2.down;
            default:
                return Vector2.right;
        }
    }

    private string GetDetectorType()
    {
        switch (detectorType)
        {
            case Type.Enemy:
                return ENEMY_TEXT;
            case Type.Shopkeeper:
                return SHOPKEEPER_TEXT;
            case Type.Object:
                return OBJECT_TEXT;
            default:
                return OBJECT_TEXT;
        }
    }

    public float GetDetectionRange()
    {
        return detectionRange;
    }
    #endregion

    #region Debug Method
    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.green;
        Gizmos.DrawWireSphere(transform.position, detectionRange);


        Vector2 detectionDir = GetDetectionDirection();
        // Rotates the facing direction by half the cone each way about z to draw the two edges of
        // the vision cone.
        Vector2 leftRay = Quaternion.Euler(0, 0, -detectionAngle / 2f) * detectionDir;
        Vector2 rightRay = Quaternion.Euler(0, 0, detectionAngle / 2f) * detectionDir;
        Gizmos.color = Color.red;
        Gizmos.DrawRay(transform.position, leftRay * detectionRange);
        Gizmos.DrawRay(transform.position, rightRay * detectionRange);
    }
    #endregion
}
