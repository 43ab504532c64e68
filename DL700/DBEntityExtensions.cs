using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using LORRIRIA.Database;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Properties;
using WPFLocalizeExtension.Engine;
using static MTCommon.Extensions.DateTimeExtensions;

namespace LORRIRIA;

/// <summary>
/// Extension methods for <see cref="LORRIRIA.Database"/> classes.
/// </summary>
internal static class DBEntityExtensions
{
    /// <summary>
    /// Checks if the directory can load its children.
    /// </summary>
    internal static bool CanLoadChildren(this Directory directory)
    {
        // An entity in the Added state has no stored rows yet, so there is nothing to load and
        // loading is refused.
        if ((directory.EntityState & EntityState.Added) == EntityState.Added)
        {
            return false;
        }

        return !directory.Children.IsLoaded;
    }

    /// <summary>
    /// Checks if the directory can load its datasets.
    /// </summary>
    internal static bool CanLoadDatasets(this DSDirectory directory)
    {
        if ((directory.EntityState & EntityState.Added) == EntityState.Added)
        {
            return false;
        }

        return !directory.Datasets.IsLoaded;
    }

    /// <summary>
    /// Checks if the directory can load its reports.
    /// </summary>
    internal static bool CanLoadReports(this RPTDirectory directory)
    {
        if ((directory.EntityState & EntityState.Added) == EntityState.Added)
        {
            return false;
        }

        return !directory.Reports.IsLoaded;
    }

    /// <summary>
    /// Gets the base type of a directory. For example, PublishedDSDirectory returns DSDirectory.
    /// </summary>
    internal static Type GetBaseType(this Directory directory)
    {
        // DSDirectory and RPTDirectory return themselves. Any other type returns only its direct
        // base, one level up.
        var thisType = directory.GetType();

        if (thisType == typeof(DSDirectory) || thisType == typeof(RPTDirectory))
        {
            return thisType;
        }

        return thisType.BaseType;
    }

    /// <summary>
    /// Returns whether or not the directory has a parent by iterating through the Parent property of <paramref name="directory"/>.
    /// </summary>
    internal static bool HasParent(this Directory directory, Directory parent)
    {
        // The walk starts at the directory itself, so a directory counts as its own parent. It
        // stops at the first directory whose ParentID is not positive, and that one is never
        // compared.
        for (var child = directory; child.ParentID > 0; child = child.Parent)
        {
            if (child == parent)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Updates the readings property of an LORRIRIA Dataset so that it matches the readings of a given VelleNix Dataset.
    /// </summary>
    internal static void UpdateReadings(this Dataset dataset, VelleNix.Dataset lorririaDataset)
    {
        // Only the reading count is compared. If the counts are equal, the stored data, count and
        // end time are left unchanged. For example, 120 stored against 150 downloaded rewrites all
        // three.
        if (dataset.Readings != lorririaDataset.Readings.Count)
        {
            var data = SerializerHelper.SerializeToDB(lorririaDataset);

            dataset.Data.Data = data;
            dataset.Readings = lorririaDataset.Readings.Count;
            dataset.EndTime = lorririaDataset.EndTime.ToUTCBinary();
        }
    }

    /// <summary>
    /// Converts a VelleNix.Dataset to a LORRIRIA.Database.Dataset.
    /// </summary>
    internal static Dataset ToDatasetEntity(this VelleNix.Dataset input)
    {
        var device = input.Device;
        var deviceId = device.ID;
        var readingsData = SerializerHelper.SerializeToDB(input);

        var dataset = new Dataset
        {
            Data = new Dataset_Data { Data = readingsData },
            TimeZone = input.Device.TimeZone,
            Readings = input.Readings.Count,
            StartTime = input.StartTime.ToUTCBinary(),
            EndTime = input.EndTime.ToUTCBinary(),
            DownloadTime = input.DownloadTime.ToUTCBinary(),
            IsRealtime = input.IsRealtime,
            ReadingRate = input.ReadingRate.Seconds,
            DeviceType = device.Name,
            User_DeviceID = deviceId,
            Serial = device.SerialNumber,
            Triggers = !device.Features.TriggerFeatures.HasTrigger ? 0 : device.TriggerCount,
            Last_Cal = device.CalibrationDate.ToUTCBinary()
        };

        // Channels are numbered by their index. The reading values are read by the same index, so
        // ChannelValues must follow the device's channel order.
        for (var i = 0; i < device.Channels.Count; ++i)
        {
            var ch = device.Channels[i];
            // With no readings, or for a disabled channel, Minimum and Maximum stay at the full
            // double range instead of real values.
            double min = double.MinValue;
            double max = double.MaxValue;

            if (input.Readings.Count > 0)
            {
                if (device.Channels[i].Enabled)
                {
                    // Min and Max run right away, so capturing the loop variable i in the lambdas
                    // is safe.
                    min = input.Readings.Min(r => r.ChannelValues[i].Value);
                    max = input.Readings.Max(r => r.ChannelValues[i].Value);
                }
                else
                {
                    min = double.MinValue;
                    max = double.MaxValue;
                }
            }

            var channel = new Channel
            {
                Number = i,
                Name = string.IsNullOrWhiteSpace(ch.Name) ? ch.Description : ch.Name,
                ChannelTypeEnumID = (int)ch.SensorUnit.Type,
                Minimum = min,
                Maximum = max
            };

            dataset.Channels.Add(channel);
        }

        return dataset;
    }

    internal static string GetFullString(this Dataset dataset)
    {
        var values = new List<string>();
        values.Add(string.Format(Resources.ReadingsFormat, dataset.Readings));
        // Zero triggers adds nothing. Exactly one uses the singular format, and more than one uses
        // the plural.
        if (dataset.Triggers > 1)
        {
            values.Add(string.Format(Resources.TriggersNumFormat, dataset.Triggers));
        }
        else if (dataset.Triggers == 1)
        {
            values.Add(string.Format(Resources.TriggerNumFormat, dataset.Triggers));
        }

        // The list separator follows the current UI culture, plus a space. For example, ", " for
        // English.
        string separator = string.Format("{0} ", LocalizeDictionary.Instance.Culture.TextInfo.ListSeparator);

        return string.Format("{0}: {1}, S/N: {2}. {3}",
            dataset.StartTime.FromUTCBinary(),
            dataset.Serial,
            dataset.User_DeviceID,
            string.Join(separator, values));
    }

    internal static string GetFullDirectoryPath(this Directory directory)
    {
        //skip the first item which should be the root dir
        string dirPath = string.Empty;
        // The root, which is the directory without a parent, is left out of the path. For example,
        // root > A > B gives "A / B", and the root itself gives an empty string.
        while (directory.Parent != null) //root dirs is the one without a parent
        {
            if (!string.IsNullOrWhiteSpace(dirPath))
            {
                // The path is built by prepending while walking upward, so the separator goes in
                // before the parent's name.
                dirPath = dirPath.Insert(0, @" / ");
            }

            dirPath = dirPath.Insert(0, directory.Name);

            directory = directory.Parent;
        }

        return dirPath;
    }
}
