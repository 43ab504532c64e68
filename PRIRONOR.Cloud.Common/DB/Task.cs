/*
 * Decides, for one relay task paired with a snapshot of its device, whether the task is still
 * waiting, complete, timed out, or finished and due for deletion, and moves that snapshot to and
 * from XML. The constructor stores the snapshot. The derived properties compare TaskType and
 * TaskState with the device fields, and compare Args entries with the current relay name, time
 * zone and device name, to see whether a requested change has shown up. TimedOut measures the two
 * nullable times against the shared five-minute StatusTimeout. FromXElement reads the element
 * names that ToXElement writes and builds the object through the same constructor.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using PRIRONOR.Cloud.Common.DB;

namespace PRIRONOR.Cloud.Common.DB
{
    public class ProcessedTaskAndDeviceInfo
    {
        /// <summary>
        /// Five minutes. TimedOut measures both the busy wait after processing and the wait after
        /// the device stopped being busy against this one value.
        /// </summary>
        private static TimeSpan _statusTimeout = new TimeSpan(0, 5, 0);

        public string[] Args { get; private set; }

        public ApiDefs.enumOwner BelongsTo { get; private set; }

        public int? DeviceSignalStrength { get; private set; }

        public string DeviceName { get; private set; }

        public ApiDefs.AttachedDeviceStatus DeviceStatus { get; private set; }

        public string ExceptionDetail { get; private set; }

        public int Id { get; private set; }

        public bool IsMine { get; private set; }

        public string RelayName { get; private set; }

        public string SerialNumber { get; private set; }

        /// <summary>
        /// Unlike most members this has a public setter, so a caller can restart or clear the clock
        /// that TimedOut reads.
        /// </summary>
        public DateTime? StatusStoppedBeingBusy { get; set; }

        public static TimeSpan StatusTimeout {
            get { return _statusTimeout; }
        }

        public string TimeZone { get; private set; }

        public DateTime? Processed { get; set; }

        public ModelDefs.RelayTaskStates TaskState { get; private set; }

        public ModelDefs.RelayTaskTypes TaskType { get; private set; }

        #region Derivatives

        // The calling process should delete the task if the device has completed the task, 
        // the task timed out, or the task failed but wasn't processed.
        public bool DeleteTask {
            // An UploadLog task is kept once it is finished and is deleted only when its state is
            // Failed. Every other type is deleted once Finished, and any Failed task is deleted
            // whatever its type.
            get {
                return ((this.Finished 
                    && this.TaskType != ModelDefs.RelayTaskTypes.UploadLog) 
                    || this.TaskState == ModelDefs.RelayTaskStates.Failed);
            }
        }

        /// <summary>
        /// Args[0] is compared with the current relay name; the rename counts as seen once they are
        /// equal.
        /// </summary>
        private bool RelayRenamed {
            get { return this.RelayName == this.Args[0]; }
        }

        /// <summary>
        /// Same test as RelayRenamed, but against TimeZone.
        /// </summary>
        private bool TimeZoneChanged {
            get { return this.TimeZone == this.Args[0]; }
        }

        /// <summary>
        /// The new logger name is taken from Args[1], not Args[0].
        /// </summary>
        private bool LoggerRenamed {
            get { return this.DeviceName == this.Args[1]; }
        }

        /// <summary>
        /// Claimed means only that IsMine is set; the device status is not consulted.
        /// </summary>
        private bool LoggerClaimed {
            get { 
                return this.IsMine;
            }
        }

        /// <summary>
        /// A release counts as seen only for ReleaseLogger tasks, and then when the device is
        /// disconnected, unclaimed, or no longer ours.
        /// </summary>
        private bool LoggerReleased {
            get {
                return (this.TaskType == ModelDefs.RelayTaskTypes.ReleaseLogger &&
                    (this.DeviceStatus == ApiDefs.AttachedDeviceStatus.Disconnected
                    || this.DeviceStatus == ApiDefs.AttachedDeviceStatus.Unclaimed
                    || !this.IsMine));
            }
        }

        private bool LoggerStarted {
            get { return (this.TaskType == ModelDefs.RelayTaskTypes.StartLogger && this.DeviceStatus == ApiDefs.AttachedDeviceStatus.Running); }
        }

        private bool LoggerStopped {
            get { return (this.TaskType == ModelDefs.RelayTaskTypes.StopLogger && this.DeviceStatus == ApiDefs.AttachedDeviceStatus.Stopped); }
        }

        private bool LogUploaded {
            get { return (this.TaskType == ModelDefs.RelayTaskTypes.UploadLog && this.TaskState == ModelDefs.RelayTaskStates.Completed); }
        }

        // The calling process should check for completion with IsFinished. 
        // If not complete, pending or stale then the task owner should be 
        // altered and we get a new shot at it.
        // We are finished with a task if the device has completed the task, 
        // has timed out, has failed, or needn't wait for a time out.
        public bool Finished {
            // Because !WaitForTimeout is one of the terms, any state other than Pending or
            // ProcessCommandSent counts as finished. ProcessCommandSent also counts once the
            // device shows the result. Example: a Completed RenameLogger task is Finished even
            // when DeviceName still differs from Args[1].
            get { return (this.TaskComplete
                || (!this.WaitForTimeout)
                || this.TimedOut
                || (this.TaskState == ModelDefs.RelayTaskStates.Failed)); }
        }

        // A task waits for a time out while it is pending, or while its
        // command has been sent but the device doesn't show the result yet.
        public bool WaitForTimeout {
            get {
                // Pending always waits. ProcessCommandSent waits only while the result check for
                // its type is false. A type not listed here, such as ReleaseRelay, SendUpdateAll
                // or WriteToLog, never waits once its command is sent.
                return (this.TaskState == ModelDefs.RelayTaskStates.Pending) 
                    || (this.TaskState == ModelDefs.RelayTaskStates.ProcessCommandSent
                    && (
                    (this.TaskType == ModelDefs.RelayTaskTypes.ClaimLogger && !this.LoggerClaimed) ||
                    (this.TaskType == ModelDefs.RelayTaskTypes.RenameLogger && !this.LoggerRenamed) ||
                    (this.TaskType == ModelDefs.RelayTaskTypes.RenameRelay && !this.RelayRenamed) ||
                    (this.TaskType == ModelDefs.RelayTaskTypes.ChangeTimeZone && !this.TimeZoneChanged) ||
                    (this.TaskType == ModelDefs.RelayTaskTypes.ReleaseLogger && !this.LoggerReleased) ||
                    (this.TaskType == ModelDefs.RelayTaskTypes.StartLogger && !this.LoggerStarted) ||
                    (this.TaskType == ModelDefs.RelayTaskTypes.StopLogger && !this.LoggerStopped) ||
                    (this.TaskType == ModelDefs.RelayTaskTypes.UploadLog && !this.LogUploaded)));
            }
        }

        public bool IsProcessed {
            get {
                // The name test picks out task types whose name contains "Logger"; every other
                // type counts as processed as soon as its command is sent. Example: UploadLog
                // contains "Log" but not "Logger", so it passes the first test, while StartLogger
                // with a Busy device that is not a claim or release case is not processed yet.
                return (this.TaskState == ModelDefs.RelayTaskStates.ProcessCommandSent
                    && ((this.TaskType.ToString().IndexOf("Logger") == -1)
                    || (this.DeviceStatus != ApiDefs.AttachedDeviceStatus.Busy)
                    || (this.TaskType == ModelDefs.RelayTaskTypes.ClaimLogger && this.IsMine)
                    || (this.TaskType == ModelDefs.RelayTaskTypes.ReleaseLogger && !this.IsMine)));
            }
        }

        public bool TaskComplete {
            get {
                // Each case reads the same result check that WaitForTimeout uses. So, for a sent
                // command of those types, TaskComplete and !WaitForTimeout agree.
                bool isComplete = false;
                switch (this.TaskType) {
                    case ModelDefs.RelayTaskTypes.ClaimLogger:
                        if (this.LoggerClaimed) isComplete = true;
                        break;
                    case ModelDefs.RelayTaskTypes.ReleaseLogger:
                        if (this.LoggerReleased) isComplete = true;
                        break;
                    // ReleaseRelay and WriteToLog, like SendUpdateAll, count as complete without
                    // any check of device state.
                    case ModelDefs.RelayTaskTypes.ReleaseRelay:
                        isComplete = true;
                        break;
                    case ModelDefs.RelayTaskTypes.StartLogger:
                        if (this.LoggerStarted) isComplete = true;
                        break;
                    case ModelDefs.RelayTaskTypes.StopLogger:
                        if (this.LoggerStopped) isComplete = true;
                        break;
                    case ModelDefs.RelayTaskTypes.RenameRelay:
                        if (this.RelayRenamed) isComplete = true;
                        break;
                    case ModelDefs.RelayTaskTypes.ChangeTimeZone:
                        if (this.TimeZoneChanged) isComplete = true;
                        break;
                    case ModelDefs.RelayTaskTypes.RenameLogger:
                        if (this.LoggerRenamed) isComplete = true;
                        break;
                    case ModelDefs.RelayTaskTypes.SendUpdateAll:
                        // Currently no response to this task, so there's no
                        // way we can know it's competed, but we assume.
                        isComplete = true;
                        break;
                    case ModelDefs.RelayTaskTypes.UploadLog:
                        if (this.LogUploaded) isComplete = true;
                        break;
                    case ModelDefs.RelayTaskTypes.WriteToLog:
                        isComplete = true;
                        break;
                    // A task type without a case here calls MTCSDebug.Break and reports not
                    // complete.
                    default:
                        MTCSDebug.Break();
                        break;
                }
                return isComplete;
            }
        }

        public bool TimedOut {
            get {
                // At least one of the two times must be set. While StatusStoppedBeingBusy is null
                // and the device is Busy, the clock runs from Processed; otherwise it runs from
                // StatusStoppedBeingBusy, and a comparison with a null time is false. Example:
                // Processed is 10:00 and the device is still Busy. At 10:06 the cutoff 10:01 is
                // later than 10:00, so the task has timed out; at 10:04 the cutoff 09:59 is not,
                // so it has not.
                return ((this.StatusStoppedBeingBusy != null || this.Processed != null)
                    && ((this.StatusStoppedBeingBusy == null 
                    && this.DeviceStatus == ApiDefs.AttachedDeviceStatus.Busy
                    && DateTime.UtcNow.Subtract(ProcessedTaskAndDeviceInfo.StatusTimeout) 
                    > this.Processed)
                    || (DateTime.UtcNow.Subtract(ProcessedTaskAndDeviceInfo.StatusTimeout) 
                    > this.StatusStoppedBeingBusy)));
            }
        }
        #endregion

        #region Constructors

        public ProcessedTaskAndDeviceInfo(string[] args, ApiDefs.enumOwner belongsTo,
            string deviceName, int? deviceSignalStrength,
            ApiDefs.AttachedDeviceStatus deviceStatus,
            string exceptionInfo, int id, bool isMine, 
            string relayName, string serialNum, DateTime? statusStoppedBeingBusy,
            DateTime? taskProcessed, ModelDefs.RelayTaskStates taskState, 
            ModelDefs.RelayTaskTypes taskType, string timeZone) {

            this.Args = args;
            this.BelongsTo = belongsTo;
            this.DeviceSignalStrength = deviceSignalStrength;
            this.DeviceName = deviceName;
            this.DeviceStatus = deviceStatus;
            this.ExceptionDetail = exceptionInfo;
            this.Id = id;
            this.IsMine = isMine;
            this.RelayName = relayName;
            this.SerialNumber = serialNum;
            // A device that is not Busy and has no stop time gets the current UTC time, which
            // starts the five-minute TimedOut clock at construction. A Busy device keeps null, so
            // its clock runs from Processed. This applies as well to every object FromXElement
            // builds.
            this.StatusStoppedBeingBusy = ((statusStoppedBeingBusy == null
                && deviceStatus != ApiDefs.AttachedDeviceStatus.Busy)
                ? DateTime.UtcNow : statusStoppedBeingBusy);
            this.Processed = taskProcessed;
            this.TaskState = taskState;
            this.TaskType = taskType;
            this.TimeZone = timeZone;
        }

        #endregion

        #region Xml Methods

        public XElement ToXElement() {
            // Writes a trace line to the console on each call.
            Console.WriteLine("ProcessedTaskAndDeviceInfo.ToXElement");
            XElement ele = new XElement("CompletedTask");

            XElement xArgs = new XElement("Args");
            // Each argument becomes its own Arg element, in order, so FromXElement can rebuild the
            // array from the children of Args.
            for (int i = 0; i < this.Args.Length; i++) {
                xArgs.Add(new XElement("Arg", this.Args[i]));
            }
            ele.Add(xArgs);

            ele.Add(new XElement("BelongsTo", this.BelongsTo.ToString()));
            // Null strings are written as empty elements, so a null name comes back from
            // FromXElement as an empty string rather than null. An empty signal strength comes
            // back as null.
            ele.Add(new XElement("DeviceName", (this.DeviceName == null
                ? string.Empty : this.DeviceName)));
            ele.Add(new XElement("DeviceSignalStrength", (this.DeviceSignalStrength == null
                ? string.Empty : this.DeviceSignalStrength.ToString())));
            ele.Add(new XElement("DeviceStatus", this.DeviceStatus.ToString()));
            ele.Add(new XElement("ExceptionDetail", ((this.ExceptionDetail == null)
                ? string.Empty : this.ExceptionDetail)));
            ele.Add(new XElement("Id", this.Id.ToString()));
            ele.Add(new XElement("IsMine", this.IsMine.ToString()));
            ele.Add(new XElement("RelayName", (this.RelayName == null
                ? string.Empty : this.RelayName)));
            ele.Add(new XElement("SerialNumber", (this.SerialNumber == null
                ? string.Empty : this.SerialNumber)));

            // Times are written through ToUtcISOString and read back through ToNullableDateTime.
            ele.Add(new XElement("StatusStoppedBeingBusy", (this.StatusStoppedBeingBusy == null
                ? "" : this.StatusStoppedBeingBusy.ToUtcISOString())));
            ele.Add(new XElement("Processed", (this.Processed == null
                ? "" : this.Processed.ToUtcISOString())));
            ele.Add(new XElement("TaskState", this.TaskState.ToString()));
            ele.Add(new XElement("TaskType", this.TaskType.ToString()));
            ele.Add(new XElement("TimeZone", this.TimeZone));

            return ele;
        }

        /// <summary>
        /// Args, BelongsTo, DeviceName, DeviceSignalStrength, DeviceStatus, ExceptionDetail,
        /// RelayName and TimeZone may be absent. They fall back, in that order, to null, Nobody,
        /// null, null, Disconnected, empty, null and null. Id, IsMine, SerialNumber, both times,
        /// TaskState and TaskType must be present, or reading them throws.
        /// </summary>
        public static ProcessedTaskAndDeviceInfo FromXElement(XElement xElement) {

            // all our dereferencing the xml here
            string[] args = xElement.Element("Args") == null ? null : 
                xElement.Element("Args").Elements().Select(m => m.Value).ToArray();
            ApiDefs.enumOwner belongsTo = xElement.Element("BelongsTo") == null ? ApiDefs.enumOwner.Nobody :
                (ApiDefs.enumOwner)Enum.Parse(typeof(ApiDefs.enumOwner), xElement.Element("BelongsTo").Value);
            int? deviceSignalStrength =
                (xElement.Element("DeviceSignalStrength") != null
                && xElement.Element("DeviceSignalStrength").Value != "")
                ? Convert.ToInt32(xElement.Element("DeviceSignalStrength").Value) : (int?)null;
            string deviceName = xElement.Element("DeviceName") == null ? null : xElement.Element("DeviceName").Value;
            ApiDefs.AttachedDeviceStatus deviceStatus = xElement.Element("DeviceStatus") == null ? ApiDefs.AttachedDeviceStatus.Disconnected :
                (ApiDefs.AttachedDeviceStatus)Enum.Parse(typeof(ApiDefs.AttachedDeviceStatus), xElement.Element("DeviceStatus").Value);
            string exceptionInfo = xElement.Element("ExceptionDetail") == null ? "" : xElement.Element("ExceptionDetail").Value;
            // int.Parse and Convert.ToBoolean throw on malformed text. IsMine must read True or
            // False, as bool.ToString writes it.
            int taskId = int.Parse(xElement.Element("Id").Value);
            bool isMine = Convert.ToBoolean(xElement.Element("IsMine").Value);
            string relayName = xElement.Element("RelayName") == null ? null : xElement.Element("RelayName").Value;
            string serialNum = xElement.Element("SerialNumber").Value;
            DateTime? stoppedStatus = xElement.Element("StatusStoppedBeingBusy").Value.ToNullableDateTime();
            DateTime? processed = xElement.Element("Processed").Value.ToNullableDateTime();
            // Enum.Parse here and above expects the member names that ToXElement writes with
            // ToString, and throws ArgumentException for any other name.
            ModelDefs.RelayTaskStates taskState = (ModelDefs.RelayTaskStates)
                Enum.Parse(typeof(ModelDefs.RelayTaskStates), xElement.Element("TaskState").Value);
            ModelDefs.RelayTaskTypes type = (ModelDefs.RelayTaskTypes)Enum.
                Parse(typeof(ModelDefs.RelayTaskTypes), xElement.Element("TaskType").Value);
            string timeZone = xElement.Element("TimeZone") == null ? null : xElement.Element("TimeZone").Value;

            return new ProcessedTaskAndDeviceInfo(args, belongsTo, deviceName,
                deviceSignalStrength, deviceStatus, exceptionInfo, taskId, isMine, relayName,
                serialNum, stoppedStatus, processed, taskState, type, timeZone); // always returns new
        }

        #endregion
    }
}
