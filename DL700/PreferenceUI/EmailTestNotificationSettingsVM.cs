/*
 * Holds editable copies of the automatic e-mail test settings for a preferences page. LoadSettings
 * copies the stored settings into bindable properties, and SaveChanges writes them back and starts
 * or stops the test timer. The interval is stored as a TimeSpan but edited as a whole number plus
 * a unit, so each direction converts through the chosen unit. Recipients are added from the
 * contacts not already listed and removed according to the selection held by EmailRecipientsVM.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LORRIRIA.Email;
using System.Collections.ObjectModel;
using System.Windows.Input;
using LORRIRIA.PreferenceUI;
using ObdaLio.ViewModels;
using ObdaLio.Helpers;
using LORRIRIA.Controls;
using LORRIRIA.Helper_Classes;

namespace LORRIRIA.PreferenceUI
{
    public class EmailTestNotificationSettingsVM : ViewModelViewServiceBase
    {
        public EmailTestNotificationSettingsVM(ViewService viewService)
            : base(viewService)
        {
            // Built over Recipients, which already exists here because field initializers run
            // before the constructor body.
            _contacts = new SelectedItemCollectionVM2<Contact>(Recipients);
            _addRecipientsCommand = new RelayCommand(_ => { AddRecipients(); });
            // Remove is enabled only while at least one recipient is selected.
            _removeRecipientsCommand = new RelayCommand(_ => { RemoveRecipients(); }, _ => EmailRecipientsVM.SelectedItems.Any());
        }
        
        private bool _isAutoTestEnabled;
        /// <summary>
        /// Like the other setters here, this returns early on an unchanged value, so no
        /// notification is raised for it.
        /// </summary>
        public bool IsAutoTestEnabled
        {
            get { return _isAutoTestEnabled; }
            set
            {
                if (_isAutoTestEnabled == value) return;
                _isAutoTestEnabled = value;
                OnPropertyChanged("IsAutoTestEnabled");
            }
        }

        private int _testIntervalAmount;
        public int TestIntervalAmount
        {
            get { return _testIntervalAmount; }
            set
            {
                if (_testIntervalAmount == value) return;
                _testIntervalAmount = value;
                OnPropertyChanged("TestIntervalAmount");
            }
        }

        private EmailTestIntervalType _testIntervalType;
        public EmailTestIntervalType TestIntervalType
        {
            get { return _testIntervalType; }
            set
            {
                if (_testIntervalType == value) return;
                _testIntervalType = value;
                OnPropertyChanged("TestIntervalType");
            }
        }

        private readonly ObservableCollection<Contact> _recipients = new ObservableCollection<Contact>();
        public ObservableCollection<Contact> Recipients
        {
            get { return _recipients; }
        }

        private readonly SelectedItemCollectionVM2<Contact> _contacts;
        public SelectedItemCollectionVM2<Contact> EmailRecipientsVM
        {
            get { return _contacts; }
        }

        private readonly ICommand _addRecipientsCommand;
        public ICommand AddRecipientsCommand
        {
            get { return _addRecipientsCommand; }
        }

        private readonly ICommand _removeRecipientsCommand;
        public ICommand RemoveRecipientsCommand
        {
            get { return _removeRecipientsCommand; }
        }

        void AddRecipients()
        {
            // Offers only contacts not already among the recipients, so this dialog cannot add the
            // same contact twice.
            var diag = new ListSelectionDialog(Preferences.Contacts.Except(Recipients), Properties.Resources.AddContacts);
            var viewService = new ViewService(diag);
            if (ViewService.ShowDialog(diag).GetValueOrDefault())
            {
                foreach (Contact item in diag.SelectedItems)
                    this.Recipients.Add(item);
            }
        }

        void RemoveRecipients()
        {
            // ToArray snapshots the selection first, because removing from Recipients can change
            // the selection being iterated.
            foreach (var item in EmailRecipientsVM.SelectedItems.ToArray())
                Recipients.Remove(item);
        }

        public void SaveChanges()
        {
            var settings = Preferences.EmailTestSettings;

            // Compared before the assignment below overwrites the stored flag; only a change of
            // the flag starts or stops the timer, so a save with the flag unchanged leaves the
            // timer as it is.
            bool changed = settings.IsAutoTestEnabled != this.IsAutoTestEnabled;

            settings.IsAutoTestEnabled = IsAutoTestEnabled;
            settings.TestIntervalType = TestIntervalType;
            // For example Hours with an amount of 3 stores a 3-hour TimeSpan; a type outside these
            // three cases leaves TestInterval as it was stored.
            switch (TestIntervalType)
            {
                case EmailTestIntervalType.Minutes:
                    settings.TestInterval = TimeSpan.FromMinutes(TestIntervalAmount);
                    break;
                case EmailTestIntervalType.Hours:
                    settings.TestInterval = TimeSpan.FromHours(TestIntervalAmount);
                    break;
                case EmailTestIntervalType.Days:
                    settings.TestInterval = TimeSpan.FromDays(TestIntervalAmount);
                    break;
            }
            settings.Recipients = Recipients.ToArray();

            // Writes the edited settings object back through the Preferences property.
            Preferences.EmailTestSettings = settings;

            if (changed)
            {
                if (this.IsAutoTestEnabled)
                    EmailSettingsTestTimer.Start();
                else
                    EmailSettingsTestTimer.Stop();
            }
        }

        public void LoadSettings()
        {
            var settings = Preferences.EmailTestSettings;

            this.IsAutoTestEnabled = settings.IsAutoTestEnabled;
            this.TestIntervalType = settings.TestIntervalType;
            // Converting back truncates: a stored 90-minute interval with type Hours loads as an
            // amount of 1.
            switch (TestIntervalType)
            {
                case EmailTestIntervalType.Minutes:
                    TestIntervalAmount = (int)settings.TestInterval.TotalMinutes;
                    break;
                case EmailTestIntervalType.Hours:
                    TestIntervalAmount = (int)settings.TestInterval.TotalHours;
                    break;
                case EmailTestIntervalType.Days:
                    TestIntervalAmount = (int)settings.TestInterval.TotalDays;
                    break;
            }
            // Each saved recipient is appended to the current collection.
            foreach (var item in settings.Recipients)
                Recipients.Add(item);
        }
    }
}
