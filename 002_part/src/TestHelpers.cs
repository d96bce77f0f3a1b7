using System.Reflection;
using UnityEngine;
using TMPro;

public static class TestHelpers
{
    /// <summary>
    /// Finds a field of any visibility, instance or static; an unknown name leaves the field null,
    /// and SetValue then throws.
    /// </summary>
    public static void SetFieldValue(object target, string fieldName, object value)
    {
        var field = target.GetType().GetField(fieldName, BindingFlags.NonPublic | BindingFlags.Instance
            | BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy);
        field.SetValue(target, value);
    }

    /// <summary>
    /// Same search for a property; a property without a setter throws.
    /// </summary>
    public static void SetPropertyValue(object target, string propertyName, object value)
    {
        var property = target.GetType().GetProperty(propertyName, BindingFlags.NonPublic | BindingFlags.Instance
            | BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy);
        property.SetValue(target, value);
    }

    /// <summary>
    /// Writes the instance straight into Singleton&lt;T&gt; so that Awake sees it already set.
    /// </summary>
    public static void SetSingletonInstance<T>(T instance) where T : Component
    {
        var singletonType = typeof(Singleton<>).MakeGenericType(typeof(T));
        var field = singletonType.GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static
            | BindingFlags.Public | BindingFlags.Instance | BindingFlags.FlattenHierarchy);
        field.SetValue(null, instance);

        // Activates the object before calling Awake itself.
        instance.gameObject.SetActive(true);

        var awakeMethod = singletonType.GetMethod("Awake", BindingFlags.NonPublic | BindingFlags.Instance
            | BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy);
        // Awake finds _instance already set and destroys the GameObject with DestroyImmediate, so
        // after this call the instance is gone.
        awakeMethod.Invoke(instance, null);
    }
}
