/*
 * Checks the program's localized texts by reflection: each string property of every resource
 * designer class in the assembly holding TimeDeltaSyncObject must give text, and each
 * WPFLocalizeExtension key in the XAML files of two project folders must resolve to text in its
 * assembly's resources. It also checks how TimeDeltaSyncObject formats an offset from its epoch.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Text.RegularExpressions;
using LORRIRIA.Reports.Grid;
using Xunit;

public class StringsTests
{
    [Fact]
    public void EveryResourceDesignerPropertyFindsItsText()
    {
        Type[] types;
        // GetTypes fails as a whole if any type cannot load; the exception's Types still holds the
        // loaded ones, with null for the rest.
        try { types = typeof(TimeDeltaSyncObject).Assembly.GetTypes(); }
        catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
        // A designer class is found by its private static ResourceManager field named resourceMan,
        // not by its name.
        Func<Type, bool> isDesigner = t =>
        {
            try { return t.GetField("resourceMan", BindingFlags.Static | BindingFlags.NonPublic)?.FieldType == typeof(ResourceManager); }
            catch (TypeLoadException) { return false; } // a window or view: WPF is not there under Mono
        };
        var designers = types.Where(isDesigner).ToList();
        // Keeps the empty check below from passing because the filter matched almost nothing.
        Assert.True(designers.Count > 20);
        var empty = designers.SelectMany(t => t.GetProperties(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
                .Where(p => p.PropertyType == typeof(string))
                .Where(p => string.IsNullOrEmpty((string)p.GetValue(null, null)))
                .Select(p => t.Name + "." + p.Name)).ToList();
        Assert.Empty(empty);
    }

    // each text a XAML file names through WPFLocalizeExtension ("Assembly:Dictionary:Key", as <lex:FELoc Key=.../> or {lex:Loc ...})
    // is in that assembly's .resx (the dictionary's resources), where the extension finds it: else the element shows its key
    [Fact]
    public void EveryKeyAXamlFileNamesIsInItsResx()
    {
        string root = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..");
        // Group 1 is the element form's Key attribute, group 2 the markup extension's first
        // argument, so {lex:Loc A:B:C} gives "A:B:C".
        var keys = new[] { "DL700", "ObdaLio" }.SelectMany(part => Directory.GetFiles(Path.Combine(root, part), "*.xaml", SearchOption.AllDirectories))
            .Select(File.ReadAllText)
            .SelectMany(xaml => Regex.Matches(xaml, @"xmlns:(\w+)=""clr-namespace:WPFLocalizeExtension").Cast<Match>().Select(lex => lex.Groups[1].Value)
                .SelectMany(lex => Regex.Matches(xaml, "<" + lex + @":\w+[^>]*?\sKey=""([^""]+)""|\{" + lex + @":\w+\s+(?:Key=)?([^,}\s]+)").Cast<Match>())
                .Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value)).Distinct().ToList();
        Assert.NotEmpty(keys);

        string Text(string key)
        {
            string[] parts = key.Split(':');
            var assembly = Assembly.Load(parts[0]);
            // Single throws when no resource, or more than one, ends with the dictionary's name,
            // failing the test.
            string resource = assembly.GetManifestResourceNames().Single(n => n.EndsWith("." + parts[1] + ".resources"));
            // GetString gives null for a missing key, which counts as empty.
            return new ResourceManager(resource.Substring(0, resource.Length - ".resources".Length), assembly).GetString(parts[2]);
        }
        Assert.Empty(keys.Where(key => string.IsNullOrEmpty(Text(key))));
    }

    [Fact]
    public void TimeDeltaFormatShowsOnlyTheUnitsItsRangeNeeds()
    {
        var t0 = new DateTime(2024, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        var sync = new TimeDeltaSyncObject { Epoch = t0, StartTime = t0, EndTime = t0.AddDays(1).AddHours(2), MinTimeDeltaSeconds = 0.5 };
        // A range over a day with a half-second step shows days and one decimal: 1 day 2:03:04.5.
        Assert.Equal("+1.02:03:04.5", sync.GetTimeSpanString(t0.Add(new TimeSpan(1, 2, 3, 4, 500))));
        sync.EndTime = t0.AddMinutes(30);
        sync.MinTimeDeltaSeconds = 1;
        // A 30-minute range with whole seconds drops days and hours: 309 s shows as +05:09.
        Assert.Equal("+05:09", sync.GetTimeSpanString(t0.AddSeconds(309)));
        Assert.StartsWith("-", sync.GetTimeSpanString(t0.AddSeconds(-75)));
    }
}
