/*
 * Keeps a list of the distinct GameObjects that have entered this 2D trigger and lets callers pick
 * out those that carry a given component type. With withExit off, objects stay listed after they
 * leave and are removed only once destroyed, during a query.
 */
using System.Collections.Generic;
using UnityEngine;

public class TriggerColliderTracker : MonoBehaviour
{
    private List<GameObject> objectsInTrigger = new();
    /// <summary>
    /// When false, exits are ignored, so the list keeps everything that has entered until it is
    /// destroyed.
    /// </summary>
    [SerializeField] private bool withExit = true;
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (!objectsInTrigger.Contains(other.gameObject))
        {
            objectsInTrigger.Add(other.gameObject);
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (withExit && objectsInTrigger.Contains(other.gameObject))
        {
            objectsInTrigger.Remove(other.gameObject);
        }
    }

    public List<GameObject> GetObjectsWithComponent<T>() where T : Component
    {
        // Filtriramo objekte koji imaju trazenu komponentu
        List<GameObject> result = new List<GameObject>();
        // Krećemo unazad jer ćemo modifikovati listu unutar petlje
        for (int i = objectsInTrigger.Count - 1; i >= 0; i--)
        {
            GameObject obj = objectsInTrigger[i];
            // Ako je objekat null izbacujemo ga iz liste
            if (obj == null)
            {
                // Destroyed objects compare equal to null in Unity and are dropped from the
                // tracked list here.
                objectsInTrigger.RemoveAt(i);
                continue;
            }
            if (obj.GetComponent<T>() != null)
            {
                result.Add(obj);
            }
        }
        // Because the loop runs backwards, results come out in reverse order of entry.
        return result;
    }
}
