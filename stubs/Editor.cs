// Stand-in for the Unity editor's build interfaces that the mediation build step implements
// (UnityEditor.Build, Unity.Services.Core.Configuration.Editor), and for the UnityEditor
// namespace that TestUtils imports without using anything from it. There is no editor and no
// player build here: the host's "config" command plays the build step, calling each
// IConfigurationProvider in callbackOrder with a ConfigurationBuilder and printing
// ConfigurationBuilder.Values.

using System;
using System.Collections.Generic;

namespace UnityEditor
{
    // TestUtils.cs imports this namespace but uses nothing from it; this type only makes the
    // namespace exist.
    internal static class NamespacePlaceholder
    {
    }
}

namespace UnityEditor.Build
{
    /// <summary>A build callback; callbacks run in ascending callbackOrder.</summary>
    public interface IOrderedCallback
    {
        int callbackOrder { get; }
    }
}

namespace Unity.Services.Core.Configuration.Editor
{
    /// <summary>Adds entries to the services configuration while the player is built.</summary>
    public interface IConfigurationProvider : UnityEditor.Build.IOrderedCallback
    {
        void OnBuildingConfiguration(ConfigurationBuilder builder);
    }

    /// <summary>
    /// Collects the configuration entries the providers add. Adding a key again replaces its
    /// value. <see cref="Values"/> holds the entries in the order they were first added.
    /// </summary>
    public class ConfigurationBuilder
    {
        readonly OrderedDictionary<string, object> values = new OrderedDictionary<string, object>();

        /// <summary>Every entry added: key and value.</summary>
        public IReadOnlyDictionary<string, object> Values => values;

        public void AddConfigData(string key, bool value) => Add(key, value);

        void Add(string key, object value)
        {
            if (key is null) throw new ArgumentNullException(nameof(key));
            values[key] = value;
        }
    }
}
