/*
 * Base for all workflow actions. Each action supplies a display name, an Execute step over a
 * workflow result and a Clone. Actions sort by name and can report themselves invalid.
 */
using System;
using System.Runtime.Serialization;
using MTCommon;

namespace LORRIRIA.Workflows.WorkFlowActions
{
	public abstract partial class WorkFlowAction : NotifyPropertyChangedBase, IComparable, ISerializable
	{
		protected WorkFlowAction()
		{
		}

		protected WorkFlowAction( SerializationInfo info, StreamingContext context )
		{
		}

		public abstract string Name { get; }

		public abstract void Execute( WorkFlowExecutionResult result );

		public abstract WorkFlowAction Clone();

		public int CompareTo( object obj )
		{
			if( obj == null )
			{
				return 1;
			}

			// A non-action argument throws at this cast, while null sorts before this action.
			var otherAction = ( WorkFlowAction )obj;

			return String.Compare( Name, otherAction.Name );
		}

		public virtual bool IsValid() => true;

		public virtual void GetObjectData( SerializationInfo info, StreamingContext context )
		{
		}
	}
}
