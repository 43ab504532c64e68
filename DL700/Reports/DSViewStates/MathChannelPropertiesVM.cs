/*
 * View model for editing the math channels attached to one report. A static constructor builds one
 * shared catalogue holding an instance of every concrete ViewStateMathChannel subclass. Adding a
 * channel shows that catalogue in a selection dialog and puts clones into the report's children.
 * AvailableMathChannels mirrors the report's math channel children and is resynchronised by
 * UpdateMathChannels. Selecting a channel creates an editor view model over the report's dataset
 * children; for a multi-channel type it also copies the channel's averaging mode into
 * SelectedAveragingMode, whose setter writes changes back to that channel. Additions and removals
 * are written to the audit trail.
 */
#region Using Directives

using System.Collections.Generic;
using System.Linq;
using System.Windows;
using VelleNix;
using VelleNix.Units;
using LORRIRIA.Security;

#endregion

namespace LORRIRIA.Reports.DSViewStates
{
    public class MathChannelPropertiesVM : MTCommon.NotifyPropertyChangedBase
    {
        /// <summary>
        /// Shared by all instances and filled once by the static constructor. These instances are
        /// only offered in the dialog; the report receives clones of them, so the catalogue entries
        /// stay unchanged.
        /// </summary>
        private static System.Collections.ObjectModel.ObservableCollection<ViewStateMathChannel> _AllMathChannels;

        private System.Collections.ObjectModel.ObservableCollection<ViewStateMathChannel> _AvailableMathChannels = new System.Collections.ObjectModel.ObservableCollection<ViewStateMathChannel>();
        
        private List<ViewStateMathChannel> _toAddMathChannels = new List<ViewStateMathChannel>();       
        private ViewStateMathChannel _SelectedMathChannel;

        private ObdaLio.Helpers.RelayCommand _ManageMathChannelsCommand;
        private ObdaLio.Helpers.RelayCommand _RemoveMathChannelCommand;
        private string _Title;
        private AveragingMode _SelectedAveragingMode;

        private MTReport _report;

        

        /// <summary>
        /// Editor for the current selection; it stays as it was when the selection becomes null or
        /// is of a type with no matching editor.
        /// </summary>
        private IMathChannelVM<ViewStateMathChannel> _selectedMathChannelVM;

        static MathChannelPropertiesVM()
        {
            // Each concrete subclass is created through its public parameterless constructor (the
            // argument array is null) under the current thread culture, then sorted by Title.
            // Every such subclass therefore needs that constructor, or type initialisation of this
            // class fails.
            _AllMathChannels = new System.Collections.ObjectModel.ObservableCollection<ViewStateMathChannel>(
                System.Reflection.Assembly.GetAssembly(typeof(ViewStateMathChannel))
                    .GetTypes()
                        .Where(a => 
                            {
                                // concrete subclasses of ViewStateMathChannel only
                                return a.IsSubclassOf(typeof(ViewStateMathChannel)) && !a.IsAbstract;
                            })
                    .ToList()
                    .Select(a => System.Activator.CreateInstance(a,
                        System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public,
                        null, null, System.Threading.Thread.CurrentThread.CurrentCulture) as ViewStateMathChannel)
                    .OrderBy(a => a.Title));
        }

        public MathChannelPropertiesVM(MTReport report)
        {
            _report = report;
            // The commands are created before UpdateMathChannels fills the list, and the removal
            // command is enabled through CanRemoveChannel.
            ManageMathChannelsCommand = new ObdaLio.Helpers.RelayCommand(DoAddChannel);
            RemoveMathChannelCommand = new ObdaLio.Helpers.RelayCommand(DoRemoveChannel, CanRemoveChannel);
            // The title is read once here and is not refreshed if the report title changes later.
            Title = _report.Title;
            UpdateMathChannels();
        }

        #region Properties

        /// <summary>
        /// Gets/Sets the SelectedMathChannel property.
        /// The selected math channel.
        /// </summary>		
        public ViewStateMathChannel SelectedMathChannel
        {
            get { return _SelectedMathChannel; }
            set
            {
                if (value == _SelectedMathChannel)
                {
                    return;
                }
                _SelectedMathChannel = value;
                // A null selection skips editor creation, so SelectedMathChannelVM keeps the
                // previous editor.
                if (_SelectedMathChannel != null)
                {
                    // Snapshot of the report's datasets taken at selection time; datasets added
                    // later are seen only after the channel is selected again.
                    var datasets = _report.Children.OfType<DatasetViewState>().ToList();
                    if (_SelectedMathChannel is SingleMathChannel)
                    {
                        SelectedMathChannelVM = new SingleChannelMathChannelVM(_SelectedMathChannel as SingleMathChannel, datasets);
                    }
                    else if (_SelectedMathChannel is HumidityRatioMathChannel)
                    {
                        SelectedMathChannelVM = new HumidityRatioMathChannelVM(_SelectedMathChannel as HumidityRatioMathChannel, datasets);
                    }
                    else if (_SelectedMathChannel is DSViewStateMultiMathChannel)
                    {
                        SelectedMathChannelVM = new MultiChannelMathChannelVM(_SelectedMathChannel as DSViewStateMultiMathChannel, datasets);
                        // Goes through the setter, which writes the same value back into the newly
                        // selected channel, so the channel is unchanged.
                        SelectedAveragingMode = (_SelectedMathChannel as DSViewStateMultiMathChannel).AveragingMode;
                    }
                }

                OnPropertyChanged("SelectedMathChannel");
                // Raised even when the editor was not replaced, so bindings on the editor refresh
                // on every selection change.
                OnPropertyChanged("SelectedMathChannelVM");
            }
        }

        /// <summary>
        /// Gets/Sets the ManageMathChannelsCommand property.
        /// </summary>
        public ObdaLio.Helpers.RelayCommand ManageMathChannelsCommand
        {
            get { return _ManageMathChannelsCommand; }
            private set
            {
                _ManageMathChannelsCommand = value;
            }
        }

        /// <summary>
        /// Gets/Sets the RemoveMathChannelCommand property.
        /// </summary>
        public ObdaLio.Helpers.RelayCommand RemoveMathChannelCommand
        {
            get { return _RemoveMathChannelCommand; }
            private set
            {
                _RemoveMathChannelCommand = value;
            }
        }
        /// <summary>
        /// Gets/Sets the AvailableMathChannels property.
        /// The available math channels.
        /// </summary>		
        public System.Collections.ObjectModel.ObservableCollection<ViewStateMathChannel> AvailableMathChannels
        {
            get { return _AvailableMathChannels; }
            set
            {
                if (value == _AvailableMathChannels)
                {
                    return;
                }
                _AvailableMathChannels = value;
                OnPropertyChanged("AvailableMathChannels");
            }
        }

        /// <summary>
        /// Gets/Sets the Title property.
        /// Title of the report.
        /// </summary>		
        public string Title
        {
            get { return _Title; }
            private set
            {
                _Title = value;
            }
        }

        /// <summary>
        /// Gets the averaging mode for this report (passed on to the selected channel of several channels).
        /// </summary>
        public AveragingMode SelectedAveragingMode
        {
            get { return _SelectedAveragingMode; }
            set
            {
                if (value == _SelectedAveragingMode)
                {
                    return;
                }

                _SelectedAveragingMode = value;
                // Only a multi-channel selection receives the mode; for other types the value is
                // stored but not applied.
                if (SelectedMathChannel is DSViewStateMultiMathChannel multiMathChannel)
                {
                    multiMathChannel.AveragingMode = value;
                }
                OnPropertyChanged("SelectedAveragingMode");
            }
        }

        public IMathChannelVM<ViewStateMathChannel> SelectedMathChannelVM
        {
            get { return _selectedMathChannelVM; }
            set
            {
                if (_selectedMathChannelVM == value)
                {
                    return;
                }

                _selectedMathChannelVM = value;
                OnPropertyChanged("SelectedMathChannelVM");
            }
        }
               
        #endregion


        /// <summary>
        /// Two passes: first appends report math channels missing from the list, then drops entries
        /// no longer in the report. The query is lazy, so each Contains sees the current children.
        /// Example: list [A,B], report [B,C] gives [A,B,C] after the first pass and [B,C] after the
        /// second.
        /// </summary>
        private void UpdateMathChannels()
        {           
            var mathChannelsInReport = _report.Children.OfType<ViewStateMathChannel>();

            foreach (var mathChannel in mathChannelsInReport)
            {
                if (!AvailableMathChannels.Contains(mathChannel))
                {
                    AvailableMathChannels.Add(mathChannel);
                }
            }

            // Iterates over a copy because entries are removed from the collection during the
            // loop.
            foreach (var mathChannel in AvailableMathChannels.ToList())
            {
                if (!mathChannelsInReport.Contains(mathChannel))
                {
                    AvailableMathChannels.Remove(mathChannel);
                }
            }
        }

        /// <summary>
        /// The command parameter is ignored.
        /// </summary>
        private bool CanRemoveChannel(object a)
        {
            return AvailableMathChannels.Count > 0 && SelectedMathChannel != null;
        }

        private void DoRemoveChannel(object a)
        {
            var wasRemoved = _report.Children.Remove(SelectedMathChannel);
            // The audit entry and the list removal use SelectedMathChannel, so both must come
            // before the selection is replaced.
            Secure.WriteToAuditTrail(string.Format(LORRIRIA.Properties.AuditTrailRes.RemovedMathChannelFromReportFormat, SelectedMathChannel.Title, _report.Title));
            AvailableMathChannels.Remove(SelectedMathChannel);
            // Moves to the first remaining channel, or to null when none are left.
            SelectedMathChannel = AvailableMathChannels.FirstOrDefault();
        }

        private void DoAddChannel(object obj)
        {
            // The command parameter is used as the dialog owner when it is a Window; anything else
            // gives an unowned dialog.
            var ownerWindow = obj as Window;

            LORRIRIA.Controls.ListSelectionDialog dialog = new LORRIRIA.Controls.ListSelectionDialog(_AllMathChannels, LORRIRIA.Properties.Resources.AddMathChannel);
            if (ownerWindow != null)
                dialog.Owner = ownerWindow;

            // A cancelled dialog returns false and adds nothing.
            if (dialog.ShowDialog().Value)
            {
                foreach (var newMathChannel in dialog.SelectedItems.OfType<ViewStateMathChannel>())
                {
                    // A clone gives the report its own instance, so picking the same type twice
                    // yields two independent channels.
                    var temp = newMathChannel.Clone();
                    _report.Children.Add(temp);
                    // Syncing per item puts the clone into AvailableMathChannels before it is
                    // selected; when several items are picked, the last one stays selected.
                    UpdateMathChannels();
                    SelectedMathChannel = temp;
                    Secure.WriteToAuditTrail(string.Format(LORRIRIA.Properties.AuditTrailRes.AddedMathChannelToReport, temp.Title, _report.Title));
                }
            }
        }
    }
}
