/*
 * Fills a token from the selector alone, ignoring the trigger results and computing the value
 * afresh on each call, as for the current time or date.
 */
using System;
using System.Collections.Generic;
using LORRIRIA.Workflows.WorkFlowTriggers;

namespace LORRIRIA.Workflows.WorkFlowActions
{
	public class WildEmailSub : EmailSub
	{
		private Func<string> _selector;

		public WildEmailSub( string name, string description, Func<string> selector ) : base( name, description )
		{
			_selector = selector;
		}

		public override string GetSub( IList<TriggerExecutionResult> results ) => this._selector();
	}
}
