// Stand-in for WPF's System.Printing under Mono, which has no WPF: the types and members that this program's assemblies
// reference, with the signatures of .NET Framework 4.8 and empty bodies; written by tools/WpfOnMono from the built
// assemblies' references. Only the test runs under Mono load it; on Windows the real WPF in the GAC is loaded.
#pragma warning disable
namespace System.Printing
{
    [global::System.Flags]
    public enum EnumeratedPrintQueueTypes : global::System.Int32
    {
        @Local = unchecked((global::System.Int32)(64)),
        @Shared = unchecked((global::System.Int32)(8)),
        @Connections = unchecked((global::System.Int32)(16)),
        @TerminalServer = unchecked((global::System.Int32)(32768)),
        @Fax = unchecked((global::System.Int32)(16384)),
        @KeepPrintedJobs = unchecked((global::System.Int32)(256)),
        @EnableBidi = unchecked((global::System.Int32)(2048)),
        @RawOnly = unchecked((global::System.Int32)(4096)),
        @WorkOffline = unchecked((global::System.Int32)(1024)),
        @PublishedInDirectoryServices = unchecked((global::System.Int32)(8192)),
        @DirectPrinting = unchecked((global::System.Int32)(2)),
        @Queued = unchecked((global::System.Int32)(1)),
        @PushedUserConnection = unchecked((global::System.Int32)(131072)),
        @PushedMachineConnection = unchecked((global::System.Int32)(262144)),
        @EnableDevQuery = unchecked((global::System.Int32)(128)),
    }
    public class LocalPrintServer : global::System.Printing.PrintServer
    {
        public LocalPrintServer() { }
        public LocalPrintServer(global::System.String[] @propertiesFilter, global::System.Printing.PrintSystemDesiredAccess @desiredAccess) { }
        public LocalPrintServer(global::System.String[] @propertiesFilter) { }
        public LocalPrintServer(global::System.Printing.LocalPrintServerIndexedProperty[] @propertiesFilter, global::System.Printing.PrintSystemDesiredAccess @desiredAccess) { }
        public LocalPrintServer(global::System.Printing.LocalPrintServerIndexedProperty[] @propertiesFilter) { }
        public LocalPrintServer(global::System.Printing.PrintSystemDesiredAccess @desiredAccess) { }
    }
    public enum LocalPrintServerIndexedProperty : global::System.Int32
    {
        @DefaultSpoolDirectory = unchecked((global::System.Int32)(0)),
        @PortThreadPriority = unchecked((global::System.Int32)(1)),
        @DefaultPortThreadPriority = unchecked((global::System.Int32)(2)),
        @SchedulerPriority = unchecked((global::System.Int32)(3)),
        @DefaultSchedulerPriority = unchecked((global::System.Int32)(4)),
        @BeepEnabled = unchecked((global::System.Int32)(5)),
        @NetPopup = unchecked((global::System.Int32)(6)),
        @EventLog = unchecked((global::System.Int32)(7)),
        @MajorVersion = unchecked((global::System.Int32)(8)),
        @MinorVersion = unchecked((global::System.Int32)(9)),
        @RestartJobOnPoolTimeout = unchecked((global::System.Int32)(10)),
        @RestartJobOnPoolEnabled = unchecked((global::System.Int32)(11)),
        @DefaultPrintQueue = unchecked((global::System.Int32)(12)),
    }
    public class PrintQueue : global::System.Printing.PrintSystemObject
    {
        public virtual global::System.Printing.PrintTicket @DefaultPrintTicket { get; set; }
        public global::System.Printing.PrintCapabilities @GetPrintCapabilities() { return default; }
        public global::System.Printing.PrintCapabilities @GetPrintCapabilities(global::System.Printing.PrintTicket @printTicket) { return default; }
        public virtual global::System.Printing.PrintTicket @UserPrintTicket { get; set; }
        public PrintQueue() { }
    }
    public class PrintQueueCollection : global::System.Printing.PrintSystemObjects
    {
        public PrintQueueCollection() { }
    }
    public enum PrintQueueIndexedProperty : global::System.Int32
    {
        @Name = unchecked((global::System.Int32)(0)),
        @ShareName = unchecked((global::System.Int32)(1)),
        @Comment = unchecked((global::System.Int32)(2)),
        @Location = unchecked((global::System.Int32)(3)),
        @Description = unchecked((global::System.Int32)(4)),
        @Priority = unchecked((global::System.Int32)(5)),
        @DefaultPriority = unchecked((global::System.Int32)(6)),
        @StartTimeOfDay = unchecked((global::System.Int32)(7)),
        @UntilTimeOfDay = unchecked((global::System.Int32)(8)),
        @AveragePagesPerMinute = unchecked((global::System.Int32)(9)),
        @NumberOfJobs = unchecked((global::System.Int32)(10)),
        @QueueAttributes = unchecked((global::System.Int32)(11)),
        @QueueDriver = unchecked((global::System.Int32)(12)),
        @QueuePort = unchecked((global::System.Int32)(13)),
        @QueuePrintProcessor = unchecked((global::System.Int32)(14)),
        @HostingPrintServer = unchecked((global::System.Int32)(15)),
        @QueueStatus = unchecked((global::System.Int32)(16)),
        @SeparatorFile = unchecked((global::System.Int32)(17)),
        @UserPrintTicket = unchecked((global::System.Int32)(18)),
        @DefaultPrintTicket = unchecked((global::System.Int32)(19)),
    }
    public class PrintServer : global::System.Printing.PrintSystemObject
    {
        public global::System.Printing.PrintQueueCollection @GetPrintQueues() { return default; }
        public global::System.Printing.PrintQueueCollection @GetPrintQueues(global::System.String[] @propertiesFilter, global::System.Printing.EnumeratedPrintQueueTypes[] @enumerationFlag) { return default; }
        public global::System.Printing.PrintQueueCollection @GetPrintQueues(global::System.String[] @propertiesFilter) { return default; }
        public global::System.Printing.PrintQueueCollection @GetPrintQueues(global::System.Printing.EnumeratedPrintQueueTypes[] @enumerationFlag) { return default; }
        public global::System.Printing.PrintQueueCollection @GetPrintQueues(global::System.Printing.PrintQueueIndexedProperty[] @propertiesFilter, global::System.Printing.EnumeratedPrintQueueTypes[] @enumerationFlag) { return default; }
        public global::System.Printing.PrintQueueCollection @GetPrintQueues(global::System.Printing.PrintQueueIndexedProperty[] @propertiesFilter) { return default; }
        public PrintServer() { }
    }
    public enum PrintSystemDesiredAccess : global::System.Int32
    {
        @None = unchecked((global::System.Int32)(0)),
        @AdministrateServer = unchecked((global::System.Int32)(983041)),
        @EnumerateServer = unchecked((global::System.Int32)(131074)),
        @UsePrinter = unchecked((global::System.Int32)(131080)),
        @AdministratePrinter = unchecked((global::System.Int32)(983052)),
    }
    public class PrintSystemObject
    {
        public PrintSystemObject() { }
    }
    public class PrintSystemObjects
    {
        public PrintSystemObjects() { }
    }
}
namespace System.Windows.Xps
{
    public class XpsDocumentWriter
    {
        public XpsDocumentWriter() { }
    }
}
