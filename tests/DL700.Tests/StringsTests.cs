using System;
using System.Linq;
using System.Reflection;
using System.Resources;
using LORRIRIA.Reports.Grid;
using Xunit;

public class StringsTests
{
    [Fact]
    public void EveryResourceDesignerPropertyFindsItsText()
    {
        Type[] types;
        try { types = typeof(TimeDeltaSyncObject).Assembly.GetTypes(); }
        catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
        Func<Type, bool> isDesigner = t =>
        {
            try { return t.GetField("resourceMan", BindingFlags.Static | BindingFlags.NonPublic)?.FieldType == typeof(ResourceManager); }
            catch (TypeLoadException) { return false; } // a window or view: WPF is not there under Mono
        };
        var designers = types.Where(isDesigner).ToList();
        Assert.True(designers.Count > 20);
        var empty = designers.SelectMany(t => t.GetProperties(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
                .Where(p => p.PropertyType == typeof(string))
                .Where(p => string.IsNullOrEmpty((string)p.GetValue(null, null)))
                .Select(p => t.Name + "." + p.Name)).ToList();
        Assert.Empty(empty);
    }

    [Fact]
    public void TimeDeltaFormatShowsOnlyTheUnitsItsRangeNeeds()
    {
        var t0 = new DateTime(2024, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        var sync = new TimeDeltaSyncObject { Epoch = t0, StartTime = t0, EndTime = t0.AddDays(1).AddHours(2), MinTimeDeltaSeconds = 0.5 };
        Assert.Equal("+1.02:03:04.5", sync.GetTimeSpanString(t0.Add(new TimeSpan(1, 2, 3, 4, 500))));
        sync.EndTime = t0.AddMinutes(30);
        sync.MinTimeDeltaSeconds = 1;
        Assert.Equal("+05:09", sync.GetTimeSpanString(t0.AddSeconds(309)));
        Assert.StartsWith("-", sync.GetTimeSpanString(t0.AddSeconds(-75)));
    }
}
