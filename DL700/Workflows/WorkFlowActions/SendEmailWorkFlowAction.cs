/*
 * Sends an email when a workflow runs. The body is XAML text with placeholder tokens. Execute
 * substitutes the tokens from the static Replacements list, escaping the values for XAML. It then
 * parses the result into a Section, wraps it in a FlowDocument, converts that to HTML and mails it
 * to the recipient with the substituted subject. EmailText, Recipient and Subject are kept through
 * cloning and serialization.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Windows.Documents;
using System.Windows.Markup;
using VelleNix;
using LORRIRIA.Email;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Properties;
using LORRIRIA.Workflows.WorkFlowTriggers;
using ObdaLio.Helpers.XAMLtoHTML;
using WPFLocalizeExtension.Engine;

namespace LORRIRIA.Workflows.WorkFlowActions
{
	[Serializable]
	public class SendEmailWorkFlowAction : WorkFlowAction
	{
		private const string EmailTextPropertyString = nameof( EmailText );
		private const string RecipientPropertyString = nameof( Recipient );
		private const string SubjectPropertyString = nameof( Subject );

		/// <summary>
		/// The default body joins three resource texts with XAML LineBreak elements, so it depends
		/// on being parsed as XAML in Execute.
		/// </summary>
		private string _EmailText = string.Format( "{0} <LineBreak/> {1} <LineBreak/> {2}", WorkflowsRes.EmailActionText1, WorkflowsRes.EmailActionText2, WorkflowsRes.EmailActionText3 );
		private Contact _Recipient;
		private string _Subject;

		public SendEmailWorkFlowAction()
		{
		}

		/// <summary>
		/// The token list is built once for the type and shared by every instance, and
		/// PerformSubstitutions applies it in this order.
		/// </summary>
		static SendEmailWorkFlowAction()
		{
			Replacements = new List<EmailSub>
			{
				new DevicesEmailSub(TokenValueResolver.SerialNumberToken, WorkflowsRes.EmailActionSubSerialDesc, x => x.SerialNumber),
				new DevicesEmailSub(TokenValueResolver.IDToken, WorkflowsRes.EmailActionSubIDDesc, x => x.ID),
				new DevicesEmailSub(TokenValueResolver.NameToken, WorkflowsRes.EmailActionSubNameDesc, x => x.Name),
				new DevicesEmailSub(TokenValueResolver.ReadingsToken, WorkflowsRes.EmailActionSubReadingsDesc, x => x.Readings.ToString()),
				new DevicesEmailSub(TokenValueResolver.IntervalToken, WorkflowsRes.EmailActionSubIntervalDesc, x => x.ReadingRate.ToString()),
				new TriggersEmailSub(TokenValueResolver.TriggerNameToken, WorkflowsRes.EmailActionSubTriggerNameDesc, x => x.Name),
				new TriggersEmailSub(TokenValueResolver.TriggerDescriptionToken, WorkflowsRes.EmailActionSubTriggerDescDesc, x => x.Description),
				new WildEmailSub(TokenValueResolver.TimeToken, WorkflowsRes.EmailActionSubTimeDesc, () => DateTime.Now.ToString(Helpers.GetShortTimeFormat())),
				new WildEmailSub(TokenValueResolver.DateToken, WorkflowsRes.EmailActionSubDateDesc, () => DateTime.Now.ToString(Helpers.GetShortDateFormat())),
			};
		}

		/// <summary>
		/// Values go through the property setters, and unknown entry names fall to the default
		/// branch and are ignored.
		/// </summary>
		private SendEmailWorkFlowAction( SerializationInfo info, StreamingContext context ) : base( info, context )
		{
			var enumerator = info.GetEnumerator();
			while( enumerator.MoveNext() )
			{
				var entry = enumerator.Current;

				switch( entry.Name )
				{
					case EmailTextPropertyString:
						EmailText = info.GetString( entry.Name );
						break;

					case RecipientPropertyString:
						Recipient = ( Contact )info.GetValue( entry.Name, typeof( Contact ) );
						break;

					case SubjectPropertyString:
						Subject = info.GetString( entry.Name );
						break;

					default:
						break;
				}
			}
		}

		public static List<EmailSub> Replacements { get; private set; }
		public override string Name => WorkflowsRes.EmailActionName;

		public string EmailText
		{
			get
			{
				return this._EmailText;
			}
			set
			{
				if( value == _EmailText )
				{
					return;
				}

				_EmailText = value;
				this.OnPropertyChanged( EmailTextPropertyString );
			}
		}

		public Contact Recipient
		{
			get
			{
				return this._Recipient;
			}
			set
			{
				if( value == _Recipient )
				{
					return;
				}

				_Recipient = value;
				this.OnPropertyChanged( RecipientPropertyString );
			}
		}

		public string Subject
		{
			get
			{
				return this._Subject;
			}
			set
			{
				if( value == _Subject )
				{
					return;
				}

				_Subject = value;
				this.OnPropertyChanged( SubjectPropertyString );
			}
		}

		public override void Execute( WorkFlowExecutionResult results )
		{
			 // Substituted values are escaped here because this text is parsed as XAML; without
			 // escaping, a device name containing < or & would break the parse.
			 var flow = XamlReader.Parse( PerformSubstitutions( EmailText, results.Triggers, true ) ) as System.Windows.Documents.Section;
			 var doc = new FlowDocument();
			 doc.Blocks.Add( flow );
			var msg = HtmlFromXamlConverter.ConvertXamlToHtml( System.Windows.Markup.XamlWriter.Save( doc ) );
			// The subject gets unescaped values because it is plain text, not XAML.
			EmailHelper.Send( Recipient.Email, PerformSubstitutions( Subject, results.Triggers ), msg, true );
		}

		public override bool IsValid()
		{
			// Execute dereferences Recipient and substitutes into Subject and EmailText, so all
			// three must be set for the action to count as valid.
			return Recipient != null && !string.IsNullOrWhiteSpace( Subject ) && !string.IsNullOrWhiteSpace( EmailText );
		}

		public override WorkFlowAction Clone()
		{
			var copy = new SendEmailWorkFlowAction();

			copy.EmailText = EmailText;
			copy.Recipient = Recipient;
			copy.Subject = Subject;

			return copy;
		}

		/// <summary>
		/// Each token in Replacements is replaced everywhere in s, in list order. A substituted
		/// value that contains a later token may be replaced again: a device name containing the
		/// time token would show the time.
		/// </summary>
		public string PerformSubstitutions( string s, IList<TriggerExecutionResult> triggers, bool inXaml = false )
		{
			foreach( var replacement in Replacements )
			{
				string sub = replacement.GetSub( triggers );
				// SecurityElement.Escape turns &, <, >, quotes and apostrophes into XML entities.
				s = s.Replace( replacement.Name, inXaml ? System.Security.SecurityElement.Escape( sub ) : sub );
			}

			return s;
		}

		public override void GetObjectData( SerializationInfo info, StreamingContext context )
		{
			base.GetObjectData( info, context );
			info.AddValue( EmailTextPropertyString, EmailText );
			info.AddValue( RecipientPropertyString, Recipient );
			info.AddValue( SubjectPropertyString, Subject );
		}
	}
}
