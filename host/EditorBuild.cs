// The "config" mode: what the editor does for Unity Services when it builds the player. Every
// IConfigurationProvider in the game is called in callbackOrder with one ConfigurationBuilder, and
// the configuration built is printed as key = value lines.
using System;
using System.IO;
using System.Linq;
using Unity.Services.Core.Configuration.Editor;

public static class EditorBuild
{
    public static void Run(TextWriter output)
    {
        var builder = new ConfigurationBuilder();
        var providers = typeof(SimpleTestRunner).Assembly.GetTypes()
            .Where(t => typeof(IConfigurationProvider).IsAssignableFrom(t) && !t.IsAbstract && !t.IsInterface)
            .Select(t => (IConfigurationProvider)Activator.CreateInstance(t, true))
            .OrderBy(p => p.callbackOrder);
        foreach (IConfigurationProvider provider in providers) provider.OnBuildingConfiguration(builder);
        foreach (var pair in builder.Values) output.WriteLine($"{pair.Key} = {(pair.Value is bool b ? (b ? "true" : "false") : pair.Value)}");
    }
}
