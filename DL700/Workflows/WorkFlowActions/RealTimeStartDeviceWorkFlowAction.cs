/*
 * Starts devices in real-time mode and records where their data is saved. Execute first replaces
 * the saved-folder entries for the affected devices in RealtimeAlarming's shared list. It then has
 * the main window process the devices on the UI thread and waits for that, and only after that
 * lets the base class start each device. DatabaseFolder is the one setting kept through cloning
 * and serialization.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows;
using VelleNix;
using MTCommon.Extensions;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Properties;
using LORRIRIA.Security;
using LORRIRIA.UsageStatistics;

namespace LORRIRIA.Workflows.WorkFlowActions
{
	[Serializable]
	public partial class RealTimeStartDeviceWorkFlowAction : MultipleDeviceWorkFlowAction
	{
		private const string DatabaseFolderPropertyString = nameof( DatabaseFolder );

		private string _databaseFolder;

		public RealTimeStartDeviceWorkFlowAction()
		{
		}

		/// <summary>
		/// Reads every serialized entry and keeps only the DatabaseFolder value; other names are
		/// skipped, so a missing entry leaves the folder null.
		/// </summary>
		private RealTimeStartDeviceWorkFlowAction( SerializationInfo info, StreamingContext context ) : this()
		{
			var enumerator = info.GetEnumerator();
			while( enumerator.MoveNext() )
			{
				var entry = enumerator.Current;

				switch( entry.Name )
				{
					case DatabaseFolderPropertyString:
						DatabaseFolder = info.GetString( entry.Name );
						break;
				}
			}
		}

		public override string Name => WorkflowsRes.RealTimeActionName;
		public string DatabaseFolder
		{
			get 
			{
				return this._databaseFolder;
			}
			set
			{
				// Setting the same value, including null over null, raises no change notice.
				if( object.Equals( _databaseFolder, value ) )
				{
					return;
				}

				_databaseFolder = value;
				this.OnPropertyChanged( DatabaseFolderPropertyString );
			}
		}

		public override WorkFlowAction Clone()
		{
			var action = new RealTimeStartDeviceWorkFlowAction();
			action.DatabaseFolder = DatabaseFolder;
			return action;
		}

		public override void Execute( WorkFlowExecutionResult result )
		{
			var devices = result.DistinctDevices;
			var folder = DatabaseFolder;
			// Old entries for these devices are collected into an array before removal, so the
			// loop runs over a fixed snapshot and each device ends up with one entry for the
			// current folder.
			var oldData = RealtimeAlarming.InitialSaveLocations.Where( x => devices.Any( y => y.Equals( x.Device ) ) ).ToArray();
			foreach( var data in oldData )
			{
				RealtimeAlarming.InitialSaveLocations.Remove( data );
			}

			foreach( var d in devices )
			{
				var saveLoc = new RealTimeDeviceSaveFolderPair( d, folder );
				RealtimeAlarming.InitialSaveLocations.Add( saveLoc );
			}

			UITaskFactoryHelper.UIFactory.StartNew( () =>
			{
				var window = ( Application.Current as App ).PrimaryWindow;
				window.ProcessRealTimeDevices( devices, null, MTCommon.Extensions.DateTimeExtensions.MinValueUTC );
			} ).Wait();
			base.Execute( result );
		}

		protected override void Execute( Device device, WorkFlow workflow )
		{
			device.WaitUntilNotBusy();
			// The Seconds value is floored at 1, so a rate whose Seconds reads 0 still starts real
			// time with a rate of 1.
			var rate = (int)Math.Max( device.ReadingRate.Seconds, 1 );
			device.StartRealtime( rate );
			var startTime = DateTime.Now;
			Secure.WriteToAuditTrail( string.Format( string.Format( AuditTrailRes.WorkflowPerformedActionFormat, workflow.Name, AuditTrailRes.StartedDeviceInRealTimeFormat ), device.SerialNumber, device.ID, startTime.ToString() ) );
			StatisticsManager.UsageStats.AppendStartStatistics( device, UsageStatistics.UsageStatistics.StartType.RealTimeStart );
		}

		public override void GetObjectData( SerializationInfo info, StreamingContext context )
		{
			base.GetObjectData( info, context );
			info.AddValue( DatabaseFolderPropertyString, DatabaseFolder );
		}
	}
}
