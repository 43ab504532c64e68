using System.Collections.ObjectModel;
using System.Linq;
using ObdaLio.Helpers;
using LORRIRIA.Reports;
using MTCommon;
using Microsoft.Win32;

namespace LORRIRIA
{
    /// <summary>
    /// A view model interacting with a list of comment templates
    /// </summary>
    public class AlarmAcknowledgementCommentTemplateVM : NotifyPropertyChangedBase, ISelectedItem<AlarmAcknowledgementCommentTemplate>, IAddRemove
    {
        private AlarmAcknowledgementCommentTemplate _selectedTemplate;
        private readonly ObservableCollection<AlarmAcknowledgementCommentTemplate> _items;
        private readonly RelayCommand _addCommand;
        private readonly RelayCommand _deleteCommand;

        public AlarmAcknowledgementCommentTemplateVM()
        {
            // The constructor copies the preference templates into a new collection, so adding or
            // removing here leaves Preferences.AlarmCommentTemplates unchanged, while edits to a
            // shared template's Name or Comments reach it.
            _items = new ObservableCollection<AlarmAcknowledgementCommentTemplate>(Preferences.AlarmCommentTemplates);
            // With no templates this selects null, which keeps CanEdit and delete disabled.
            SelectedItem = Items.FirstOrDefault();
            _addCommand = new RelayCommand(AddTemplate);
            _deleteCommand = new RelayCommand(DeleteTemplate, CanDeleteTemplate);
        }

        private bool _addOnLoad;
        /// <summary>
        /// add a new comment template when the view first loads
        /// </summary>
        public bool AddOnLoad
        {
            get { return _addOnLoad; }
            set { _addOnLoad = value; }
        }
        
        /// <summary>
        /// can delete or edit the comment template if the selected item is not null
        /// </summary>
        public bool CanEdit { get { return SelectedItem != null; } }

        /// <summary>
        /// add a comment template
        /// </summary>
        public RelayCommand AddCommand { get { return _addCommand; } }

        /// <summary>
        /// remove the selected comment template
        /// </summary>
        public RelayCommand RemoveCommand { get { return _deleteCommand; } }

        /// <summary>
        /// add a new comment template
        /// </summary>
        /// <param name="obj"></param>
        private void AddTemplate(object obj)
        {
            var template = new AlarmAcknowledgementCommentTemplate();
            template.Name = Properties.Resources.NewAlarmTemplate;
            Items.Add(template);
            // The new template becomes the selection, so CanEdit turns true at once.
            SelectedItem = template;
        }

        /// <summary>
        /// can delete comment template if the selected item is not null
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        private bool CanDeleteTemplate(object obj)
        {
            return SelectedItem != null;
        }

        /// <summary>
        /// remove comment template
        /// </summary>
        /// <param name="obj"></param>
        private void DeleteTemplate(object obj)
        {
            AlarmAcknowledgementCommentTemplate template = SelectedItem;
            // Must run only with a selection, as CanDeleteTemplate ensures; a null selection would
            // give index -1. The index is taken before removal so the selection can stay at the
            // same position.
            int originalIndex = Items.IndexOf(SelectedItem);
            Items.Remove(template);
            // Example: deleting index 2 of 3 leaves 2 items, so the new last item is selected;
            // deleting the only item selects null. Otherwise the item that moved up into the slot
            // is chosen, e.g. deleting index 0 of 3 selects the former index 1.
            if (originalIndex > Items.Count - 1 || Items.Count == 0)
            {
                SelectedItem = Items.LastOrDefault();
            }
            else
            {
                SelectedItem = Items[originalIndex];
            }
        }

        /// <summary>
        /// the currently selected comment template
        /// </summary>
        public AlarmAcknowledgementCommentTemplate SelectedItem
        {
            get { return _selectedTemplate; }
            set
            {
                if (Equals(_selectedTemplate, value))
                    return;
                _selectedTemplate = value;
                OnPropertyChanged("SelectedItem");
                // CanEdit is derived from SelectedItem, so both notifications are raised together.
                OnPropertyChanged("CanEdit");
            }
        }

        /// <summary>
        /// list of all comment templates that exist in preferences
        /// </summary>
        public ObservableCollection<AlarmAcknowledgementCommentTemplate> Items { get { return _items; } }
    }
}
