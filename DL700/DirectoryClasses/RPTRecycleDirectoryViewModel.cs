/*
 * Presents the recycle bin as a folder in the report directory tree. It adds menu commands to
 * empty the bin or restore all its contents, and a child command that restores only the selected
 * reports. It turns off opening, moving, saving to file, adding folders and building subfolders.
 * Folders passed to CopyFoldersHere are moved into the recycle bin through MTDB instead of being
 * copied.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using LORRIRIA.Database;
using LORRIRIA.Helper_Classes;
using LORRIRIA.Properties;
using LORRIRIA.Security;
using ObdaLio.Helpers;
using Res = LORRIRIA.Properties.Resources;

namespace LORRIRIA.DirectoryClasses
{
    public class RPTRecycleDirectoryViewModel : RPTDirectoryViewModel
    {
        public RPTRecycleDirectoryViewModel(RPTRecycleDirectory directory, RPTDirectoryViewModel parent)
            : base(directory, parent)
        {
        }

        /// <summary>
        /// Builds the bin's menu items and child commands. Each command's Name is bound through
        /// LocalizationHelpers to the resource key of its label.
        /// </summary>
        protected override void InitializeCommandsInternal()
        {
            var emptyCommand = new CommandViewModel(
                new RelayCommand(val => PermanentDelete(), val => CanEmpty),
                Res.EmptyDeletedItems);
            LocalizationHelpers.BindLocalizedStringToObject(emptyCommand, nameof(Res.EmptyDeletedItems),
                nameof(emptyCommand.Name));

            // Restore-all reuses CanEmpty as its enabling rule, so it is available under exactly
            // the same conditions as emptying.
            var restoreItem = new CommandViewModel(
                new RelayCommand(val => Restore(), val => CanEmpty), Res.RestoreDeletedItems);
            LocalizationHelpers.BindLocalizedStringToObject(restoreItem, nameof(Res.RestoreDeletedItems),
                nameof(restoreItem.Name));

            _menuItems.Add(emptyCommand);
            _menuItems.Add(restoreItem);

            // Restores only the selected entries that are ReportDBPreviewViewModel instances,
            // passing their Report objects to MTDB. The command parameter is ignored.
            var restoreReports = new CommandViewModel(
                new ObdaLio.Helpers.RelayCommand(
                    var => MTDB.RestoreDeletedReports(
                        SelectedSets.OfType<ReportDBPreviewViewModel>().Select(a => a.Report).ToArray()),
                    CanRestore), Res.Restore);

            LocalizationHelpers.BindLocalizedStringToObject(restoreReports, nameof(Res.Restore),
                nameof(restoreReports.Name));

            // The child command set pairs the selected-report restore with the inherited
            // DeleteReportsCommand.
            _childCommands = new CommandsViewModel(restoreReports, DeleteReportsCommand);
        }

        /// <summary>
        /// Building a child folder view model always throws, so the bin never gains subfolder view
        /// models this way.
        /// </summary>
        protected override DBDirectoryViewModel CreateViewModelChild(Directory child) =>
            throw new NotImplementedException(ExceptionsRes.RecycleBinsCannotHaveSubfolders);

        protected override bool Open_CanExecute(object obj) => false;

        protected override bool Move_CanExecute(object obj) => false;

        protected override Uri IconURI => new Uri("/DL700;component/Resources/Icons/Deleted Reports.png",
            UriKind.Relative);

        protected override bool SaveToFile_CanExecute(object obj) => false;

        /// <summary>
        /// Each folder is moved into the recycle bin rather than copied. A folder that is not an
        /// RPTDirectoryViewModel makes the cast throw InvalidCastException.
        /// </summary>
        public override void CopyFoldersHere(IEnumerable<DirectoryViewModel> folders)
        {
            foreach (var folder in folders)
            {
                MTDB.MoveReportFolderToRecycleBin(((RPTDirectoryViewModel)folder).Directory);
            }
        }

        public override bool IsRecycleBin => true;

        public override bool CanAddFolder => false;

        public override string PreviewText => Res.DeletePreviewText;

        /// <summary>
        /// The bin is emptied only after the user answers Yes in the confirmation box.
        /// </summary>
        private void PermanentDelete()
        {
            if (MessageBox.Show(Res.PermDeleteConfirmation, Res.AreYouSure, MessageBoxButton.YesNo) ==
                MessageBoxResult.Yes) MTDB.EmptyDeletedReports();
        }

        /// <summary>
        /// True only when the trial has not expired, the current user may move or delete reports,
        /// and the bin holds at least one report or child.
        /// </summary>
        private bool CanEmpty =>
            !Secure.IsTrialExpired && Secure.CurrentUserHasPermission(UserPermissions.MoveDeleteReports) &&
            (Reports.Count > 0 || Children.Count > 0);

        private void Restore() => MTDB.RestoreDeletedReports();

        /// <summary>
        /// Applies the same trial and permission checks as CanEmpty, but requires a non-empty
        /// selection instead of a non-empty bin.
        /// </summary>
        private bool CanRestore(Object a) => !Secure.IsTrialExpired &&
                                            Secure.CurrentUserHasPermission(UserPermissions.MoveDeleteReports) &&
                                            SelectedSets.Count > 0;
    }
}
