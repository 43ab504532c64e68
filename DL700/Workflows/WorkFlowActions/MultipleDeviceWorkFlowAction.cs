/*
 * Runs the per-device Execute for every distinct device of a run in parallel on a background task.
 * Each failure is wrapped with its device, and after every device has been tried, the failures are
 * thrown together as one flattened AggregateException.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;
using VelleNix;
using LORRIRIA.Helper_Classes;

namespace LORRIRIA.Workflows.WorkFlowActions
{
    public abstract class MultipleDeviceWorkFlowAction : DeviceWorkFlowAction
    {
        public override void Execute(WorkFlowExecutionResult result)
        {
            var devices = result.DistinctDevices;

            var task = Task.Factory.StartNew(() =>
            {                
                var exceptions = new ConcurrentQueue<Exception>();
                // Each worker thread sets its UI culture before running, so localized messages use
                // the application's culture.
                Parallel.ForEach(devices, device =>                    
                {
                    // Setting UI culture here since it doesn't translate properly from WPF engine
                    Thread.CurrentThread.CurrentUICulture = WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.Culture;
                    try
                    {
                        Execute(device, result.WorkFlow);
                    }
                    catch (Exception ex)
                    {
                        exceptions.Enqueue(new DeviceWorkflowException(ex, device));
                    }
                });

                // The throw happens only after every device has been attempted, so one failure
                // does not stop the others.
                if (exceptions.Count > 0)
                {
                    throw new AggregateException(exceptions);
                }                
            });

            try
            {
                task.Wait();                
            }
            catch (AggregateException ae)
            {
                // Wait wraps the task's AggregateException in another one, and Flatten removes
                // that nesting so callers see the DeviceWorkflowExceptions at one level.
                throw ae.Flatten();
            }
        }             
    }
}
