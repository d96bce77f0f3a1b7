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
    /// Clears Singleton&lt;T&gt;'s slot so that Awake finds it empty and registers the instance.
    /// </summary>
    public static void SetSingletonInstance<T>(T instance) where T : Component
    {
        var singletonType = typeof(Singleton<>).MakeGenericType(typeof(T));
        var field = singletonType.GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static
            | BindingFlags.Public | BindingFlags.Instance | BindingFlags.FlattenHierarchy);
        field.SetValue(null, null);

        // Activates the object before calling Awake itself.
        instance.gameObject.SetActive(true);

        var awakeMethod = singletonType.GetMethod("Awake", BindingFlags.NonPublic | BindingFlags.Instance
            | BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy);
        // Activating an inactive object runs Awake, so the slot is cleared again; this Awake then
        // finds it empty and sets the instance.
        field.SetValue(null, null);
        awakeMethod.Invoke(instance, null);
    }
}
