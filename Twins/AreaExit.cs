/*
 * Declares an empty AreaExit component with no fields or methods.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Tilemaps;

public class AreaExit : MonoBehaviour
{
}
