/*
 * Tests that DbReadingValue.Serializer turns a virtual ADL200's readings into text and back. Each
 * reading is written as underscore-separated hex fields: a timestamp, the raw block and the status
 * bytes. Readings are joined by '-'.
 */
using System;
using PRIRONOR.Cloud.Common;
using PRIRONOR.Cloud.DB.Device;
using VelleNix;
using Xunit;

public class ReadingsSerializerTests
{
    static readonly DateTime T = new DateTime(2024, 5, 6, 7, 8, 9, DateTimeKind.Utc);
    static readonly Device Dvc = Device.CreateVirtualDevice(Device.DeviceModel.ADL200);
    /// <summary>
    /// Holds one sample at T, a one-second rate and values 21.5, 40.0 and 3.0, as the raw bytes a
    /// logger sends.
    /// </summary>
    static readonly byte[] Raw = new ReadingBlock { FirstReadingUtc = T, RateSeconds = 1, Values = { new[] { 21.5, 40.0, 3.0 } } }.ToBytes();

    [Fact]
    public void ReadingsSerializeToTextAndParseBackToEqualValues()
    {
        var rv = Dvc.TranslateRealTimeReading(Raw);
        rv.ChannelValues[1].Status = Device.ReadingStatus.Error;
        rv.ChannelValues[2] = null;                                   // channel off

        var back = DbReadingValue.Serializer.Deserialize(DbReadingValue.Serializer.Serialize(new[] { rv, rv }), Dvc);

        Assert.Equal(2, back.Length);
        Assert.Equal(T.ToJSUtcMilliseconds(), back[1].utcJsMs);
        Assert.Equal(Raw, back[1].data);
        // The statuses come back as bytes: the untouched first channel is OK, the second is Error,
        // and the nulled third is NoSample.
        Assert.Equal(new[] { (byte)Device.ReadingStatus.OK, (byte)Device.ReadingStatus.Error, (byte)Device.ReadingStatus.NoSample }, back[1].statusBytes);
    }

    [Fact]
    public void TimestampSentAsTicksIsTakenBackToJsMilliseconds()
    {
        // The timestamp field here holds DateTime ticks rather than JS milliseconds, yet it must
        // deserialize to the same milliseconds.
        string text = BitConverter.GetBytes(T.Ticks).ToHexString() + "_" + Raw.ToHexString() + "_000000";
        Assert.Equal(T.ToJSUtcMilliseconds(), DbReadingValue.Serializer.Deserialize(text, Dvc)[0].utcJsMs);
    }

    [Fact]
    public void ReadingWithoutThreeFieldsIsSkipped()
    {
        string good = BitConverter.GetBytes(T.ToJSUtcMilliseconds()).ToHexString() + "_" + Raw.ToHexString() + "_000000";
        // "0102_0304" has only two fields and the empty text after the trailing '-' has none, so
        // only the well-formed reading remains.
        Assert.Single(DbReadingValue.Serializer.Deserialize("0102_0304-" + good + "-", Dvc));
    }
}
