/*
 * Fills a token from the triggers that fired. The selector runs on each trigger, and the values
 * are joined by the current localization culture's list separator plus a space, giving "A, B" for
 * a comma separator. No triggers give an empty string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LORRIRIA.Workflows.WorkFlowTriggers;
using WPFLocalizeExtension.Engine;

namespace LORRIRIA.Workflows.WorkFlowActions
{
	public class TriggersEmailSub : EmailSub
	{
		private Func<WorkFlowTrigger, string> _selector;

		public TriggersEmailSub( string name, string description, Func<WorkFlowTrigger, string> selector ) : base( name, description )
		{
			_selector = selector;
		}

		public override string GetSub( IList<TriggerExecutionResult> results )
		{
			var listSeparator = string.Format( "{0} ", LocalizeDictionary.Instance.Culture.TextInfo.ListSeparator );
			return string.Join( listSeparator, results.Select( val => _selector( val.Trigger ) ) );
		}
	}
}
