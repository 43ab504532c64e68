/*
 * Tests MTCommon's helpers. An enum's description is looked up through a resource-like property in
 * the current UI culture. Times are stored as a UTC binary long and read back as local. Deep
 * copies leave event listeners behind and keep references shared between items. TestRes, Interval
 * and Node are the fixtures the tests use. The culture test sets the thread's UI culture and
 * restores it in a finally block, so later tests run in the culture they started with.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading;
using MTCommon;
using MTCommon.Extensions;
using Xunit;

/// <summary>
/// Stands in for a generated resource class: the attribute on Interval.Hour names "Hour" and this
/// type, and the text is chosen on each read, so changing the culture between reads changes the
/// description.
/// </summary>
public static class TestRes
{
    // Like a resource designer property: the text of the current UI culture.
    public static string Hour { get { return CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "de" ? "Stunde" : "Hour"; } }
}

public enum Interval
{
    [LocalizableDescription("Hour", typeof(TestRes))]
    Hour,
    /// <summary>
    /// Day has no description attribute, and the test expects its plain name back.
    /// </summary>
    Day
}

/// <summary>
/// Serializable is what lets DeepCopy copy a Node. Child makes a graph of nodes. PropertyChanged
/// handlers added through the base class must not come along in the copy.
/// </summary>
[Serializable]
public class Node : NotifyPropertyChangedBase
{
    private string _name;
    public string Name { get { return _name; } set { _name = value; OnPropertyChanged("Name"); } }
    public Node Child;
}

public class MTCommonTests
{
    [Fact]
    public void EnumDescriptionIsReadFromItsResourceInTheCurrentCulture()
    {
        CultureInfo saved = Thread.CurrentThread.CurrentUICulture;
        try
        {
            Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");
            Assert.Equal("Hour", Interval.Hour.GetDescription());
            Thread.CurrentThread.CurrentUICulture = new CultureInfo("de-DE");
            Assert.Equal("Stunde", Interval.Hour.GetDescription());
            Assert.Equal("Day", Interval.Day.GetDescription());
        }
        finally
        {
            Thread.CurrentThread.CurrentUICulture = saved;
        }
    }

    [Fact]
    public void StoredTimeIsTheUtcInstantAndReadsBackAsLocal()
    {
        var utc = new DateTime(2024, 3, 5, 10, 20, 30, DateTimeKind.Utc);
        // The same instant stored from a UTC and from a local DateTime gives the same long, so the
        // stored value does not depend on the Kind.
        long stored = utc.ToUTCBinary();
        Assert.Equal(stored, utc.ToLocalTime().ToUTCBinary());
        DateTime back = stored.FromUTCBinary();
        Assert.Equal(DateTimeKind.Local, back.Kind);
        Assert.Equal(utc, back.ToUniversalTime());
        Assert.True(utc.AddSeconds(1).ToUTCBinary() > stored); // range queries compare the stored longs
        Assert.Equal(DateTimeExtensions.MinValueUTC, DateTimeExtensions.MinValueUTC.ToUniversalTime()); // "not set" checks
    }

    [Fact]
    public void DeepCopyCopiesTheGraphWithoutItsListeners()
    {
        var original = new Node { Name = "a", Child = new Node { Name = "b" } };
        var changes = new List<string>();
        original.PropertyChanged += (s, e) => changes.Add(e.PropertyName); // the handler's closure is not serializable

        // If the handler had come along in the copy, renaming the copy would add to changes. The
        // empty list shows the copy has no listeners, and the unchanged original shows that no
        // node is shared.
        Node copy = original.DeepCopy();
        copy.Name = "x";
        copy.Child.Name = "y";

        Assert.Equal("a", original.Name);
        Assert.Equal("b", original.Child.Name);
        Assert.Empty(changes);
    }

    [Fact]
    public void DeepCopyOfASequenceGivesACollectionOfCopiesKeepingSharedItems()
    {
        var shared = new Node { Name = "s" };
        var items = new[] { new Node { Child = shared }, new Node { Child = shared } };

        // Select(a => a) hands DeepCopy a lazy sequence rather than the array itself, and the
        // result comes back as an ObservableCollection.
        ObservableCollection<Node> copies = items.Select(a => a).DeepCopy();

        Assert.Equal(2, copies.Count);
        Assert.NotSame(items[0], copies[0]);
        Assert.NotSame(shared, copies[0].Child);
        // Both copies point to one new child, so a reference shared among the input items stays
        // shared among the copies while still being a fresh object.
        Assert.Same(copies[0].Child, copies[1].Child);
    }
}
