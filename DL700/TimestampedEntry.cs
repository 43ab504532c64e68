/*
 * Holds a timestamp, a message and a numeric code together as one value.
 */
using System;

internal struct TimestampedEntry
{
    private DateTime _timestamp;
    private string _message;
    private int _code;
}
