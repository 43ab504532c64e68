/*
 * Summary a report preview exposes: an editable title and comment; read-only creation,
 * modification, series count, type and signature details; and access to the full report.
 */
using System;

using LORRIRIA.Reports;
using LORRIRIA.Security;
namespace LORRIRIA.DirectoryClasses
{
    public interface IReportPreview
    {
        String Title { get; set; }
        DateTime CreatedDate { get; }
        String CreationUser { get; }
        DateTime ModifiedDate { get; }
        String LastModifiedUser { get; }
        Int32 SeriesCount { get; }
        String Comment { get; set; }
        String Type { get; }

        MTReport GetReport();

        Boolean IsSigned { get; }
        Signature SignedUser { get; }
    }
}
