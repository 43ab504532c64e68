/*
 * Defines an error record, a view model holding a list of such records, and a view model for a
 * single record. MTError captures a message, an optional exception, a help topic and a
 * description, together with the local time it was created. ToUserReportString renders these as
 * text and gives subclasses a virtual hook for extra detail. MTErrorsVM keeps MTError instances
 * wrapped in MTErrorVM, newest first, and manages selection, clearing and deletion. Each MTErrorVM
 * can copy its report to the clipboard and open the help file at its error's topic.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using ObdaLio.Helpers;
using LORRIRIA.Helper_Classes;
using LORRIRIA.PrivateLabel;

namespace LORRIRIA
{
    public class MTError
    {
        Exception cae;
        string caf;
        DateTime cag;
        string cah;
        string cai;

        public MTError(string message)
            : this(message, null, null, null)
        {
        }

        public MTError(string message, Exception exception, string helpTopic, string description)
        {
            this.Message = message;
            this.Exception = exception;
            this.HelpTopic = helpTopic;
            this.Description = description;
            // Time is stamped at construction with local time, so it records when this object was
            // made, not when the underlying exception was thrown.
            this.Time = DateTime.Now;
        }

        public Exception Exception
        {
            get
            {
                return this.cae;
            }
            protected set
            {
                cae = value;
            }
        }
        public string Message
        {
            get
            {
                return this.caf;
            }
            protected set
            {
                caf = value;
            }
        }
        public DateTime Time
        {
            get
            {
                return this.cag;
            }
            protected set
            {
                cag = value;
            }
        }
        /// <summary>
        /// Virtual so subclasses can compute the topic; because the constructor assigns through
        /// this property, an override's setter decides whether the passed value is kept.
        /// </summary>
        public virtual string HelpTopic
        {
            get
            {
                return this.cah;
            }
            protected set
            {
                cah = value;
            }
        }
        public string Description
        {
            get
            {
                return this.cai;
            }
            protected set
            {
                cai = value;
            }
        }

        public string ToUserReportString()
        {
            // The report is a heading, the time and the message, then the description and the
            // serialized exception only when present, then the subclass text and a dashed line. An
            // empty custom string still adds a blank line.
            var bld = new StringBuilder( "Error Details" );
            bld.AppendLine();
            bld.AppendLine( Time.ToString() );
            bld.AppendLine( Message );
            if( Description != null )
            {
                bld.AppendLine( Description );
            }

            if( Exception != null )
            {
                bld.AppendLine( ErrorHandler.SerializeException( Exception ) );
            }

            bld.AppendLine( GetCustomisedString() );
            bld.AppendLine( "--------" );

            return bld.ToString();
        }

        /// <summary>
        /// Subclasses override this to append extra detail to the user report; the base adds
        /// nothing.
        /// </summary>
        protected virtual string GetCustomisedString()
        {
            return string.Empty;
        }
    }

    public class MTErrorsVM: LORRIRIA.Helper_Classes.ViewModelCBBase
    {
        /// <summary>
        /// The mutable list is private; views bind to the read-only wrapper in Errors, which
        /// reflects every change made here.
        /// </summary>
        readonly ObservableCollection<MTErrorVM> errors = new ObservableCollection<MTErrorVM>();
        readonly ReadOnlyObservableCollection<MTErrorVM> _Errors;
        public ReadOnlyObservableCollection<MTErrorVM> Errors
        {
            get
            {
                return this._Errors;
            }
        }
        ICommand caj;
        public ICommand ClearAllErrorsCommand
        {
            get
            {
                return this.caj;
            }
            private set
            {
                caj = value;
            }
        }

        bool _HasActiveErrors;
        public bool HasActiveErrors
        {
            get
            {
                return this._HasActiveErrors;
            }
            set
            {
                if( value == this._HasActiveErrors )
                {
                    return;
                }

                this._HasActiveErrors = value;

                this.OnPropertyChanged( "HasActiveErrors" );
            }
        }

        MTErrorVM _SelectedError;
        public MTErrorVM SelectedError
        {
            get
            {
                return this._SelectedError;
            }
            set
            {
                if( value == this._SelectedError )
                {
                    return;
                }

                this._SelectedError = value;

                this.OnPropertyChanged( "SelectedError" );
            }
        }

        public MTErrorsVM()
        {
            this._Errors = new ReadOnlyObservableCollection<MTErrorVM>( errors );
            // The clear command is enabled only while at least one error is listed.
            this.ClearAllErrorsCommand = new RelayCommand( val =>
            {
                this.errors.Clear();
                this.HasActiveErrors = false;
            }, val => this.errors.Count > 0 );
        }

        public void AddError( MTError error )
        {
            // The change is queued on the UI dispatcher with BeginInvoke, so AddError returns
            // before the error appears and can be called from a background thread, provided
            // Application.Current exists.
            System.Windows.Application.Current.Dispatcher.BeginInvoke( new Action( () => 
            {
                // The newest error goes to index 0 and becomes the selection.
                this.errors.Insert( 0, new MTErrorVM( error ) );
                this.SelectedError = this.errors.FirstOrDefault();
                this.HasActiveErrors = true;
            } ) );
        }

        protected override void InitializeCommandBindings()
        {
            this.AddCommandBinding( new CommandBinding( ApplicationCommands.Delete, this.OnDelete, this.CanDelete ) );
        }

        void OnDelete( object sender, ExecutedRoutedEventArgs e )
        {
            // If the user passes true as the command parameter, all errors will be deleted
            if( e.Parameter != null && e.Parameter.ToString().Equals( true.ToString(), StringComparison.OrdinalIgnoreCase ) )
            {
                // The parameter's text is compared with "True" ignoring case, so both the boolean
                // true and the string "TRUE" select this path; afterwards the first remaining
                // error, or null when none remain, is selected.
                this.errors.Clear();
            }
            else
            {
                this.errors.Remove( this.SelectedError );
            }

            this.SelectedError = this.errors.FirstOrDefault();
            e.Handled = true;
            this.HasActiveErrors = false;
        }

        void CanDelete( object sender, CanExecuteRoutedEventArgs e )
        {
            // Delete, including delete-all, is enabled only while an error is selected.
            e.CanExecute = this.SelectedError != null;
        }

    }

    public class MTErrorVM: LORRIRIA.Helper_Classes.ViewModelCBBase
    {
        MTError cap;

        public MTErrorVM( MTError error )
        {
            this.Error = error;
            // Calls the same handler as the Help command binding, passing null arguments, which
            // OnGetHelp does not use.
            this.ViewHelpTopic = new RelayCommand( val => this.OnGetHelp( null, null ) );
        }

        public MTError Error
        {
            get
            {
                return this.cap;
            }
            private set
            {
                cap = value;
            }
        }

        bool _IsExpanded;
        public bool IsExpanded
        {
            get
            {
                return this._IsExpanded;
            }
            set
            {
                if( value == this._IsExpanded )
                {
                    return;
                }

                this._IsExpanded = value;

                this.OnPropertyChanged( "IsExpanded" );
            }
        }

        RelayCommand caq;
        public RelayCommand ViewHelpTopic
        {
            get
            {
                return this.caq;
            }
            private set
            {
                caq = value;
            }
        }

        protected override void InitializeCommandBindings()
        {
            this.AddCommandBinding( new CommandBinding( ApplicationCommands.Copy, this.OnCopy ) );
            this.AddCommandBinding( new CommandBinding( ApplicationCommands.Help, this.OnGetHelp ) );
        }

        void OnGetHelp( object sender, ExecutedRoutedEventArgs e )
        {
            // With a non-empty topic the help file opens at that topic; otherwise it opens at its
            // default page. The file name comes from the private-label settings.
            if( !String.IsNullOrEmpty( this.Error.HelpTopic ) )
            {
                System.Windows.Forms.Help.ShowHelp( null, LORRIRIA.PrivateLabel.PrivateLabel.LabelingInformation.HelpFileName, System.Windows.Forms.HelpNavigator.Topic, this.Error.HelpTopic );
            }
            else
            {
                System.Windows.Forms.Help.ShowHelp( null, LORRIRIA.PrivateLabel.PrivateLabel.LabelingInformation.HelpFileName );
            }
        }

        void OnCopy( object sender, ExecutedRoutedEventArgs e )
        {
            // Copies the same text that ToUserReportString builds, including any subclass detail.
            Clipboard.SetText( this.Error.ToUserReportString() );
        }
    }

}
