/*
 * Provides a fixed, read-only tree node whose children are the currently open report collections.
 * Children is built lazily from DBTables.OpenCollections and then follows that list's
 * CollectionChanged events. Each added collection gets a node and is selected. Each removed one
 * has its node dropped. The node refuses copies, and its copy methods do nothing beyond breaking
 * into an attached debugger.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Linq;

namespace LORRIRIA.DirectoryClasses
{
    public class RPTCollectionFileDirectoryViewModel : DirectoryViewModel
    {
        private ObservableCollection<ReportCollectionViewModel> _sets;

        public RPTCollectionFileDirectoryViewModel()
            : base(null)
        {
        }

        public ReadOnlyObservableCollection<ReportCollectionViewModel> Children
        {
            get
            {
                if (_sets == null)
                {
                    // The handler is attached after the snapshot is taken, so later changes are
                    // applied on top of the initial list.
                    _sets = new ObservableCollection<ReportCollectionViewModel>(DBTables.OpenCollections.Select(val => new ReportCollectionViewModel(val, this)));
                    DBTables.OpenCollections.CollectionChanged += new NotifyCollectionChangedEventHandler(OpenCollections_CollectionChanged);
                }

                return new ReadOnlyObservableCollection<ReportCollectionViewModel>(_sets);
            }
        }

        private void OpenCollections_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    foreach (LORRIRIA.Reports.MTReportCollection coll in e.NewItems)
                    {
                        _sets.Add(new ReportCollectionViewModel(coll, this));
                        // Each new node is selected in turn, so when several arrive together the
                        // last one ends up selected.
                        _sets.Last().IsSelected = true;
                    }

                    this.IsExpanded = true;
                    break;
                case NotifyCollectionChangedAction.Remove:
                    foreach (LORRIRIA.Reports.MTReportCollection coll in e.OldItems)
                    {
                        // Each removed collection must already have a node here; First throws when
                        // none matches.
                        ReportCollectionViewModel vm = _sets.First(a => a.Collection == coll);
                        _sets.Remove(vm);
                    }

                    break;
                // Reset, Replace and Move are not mirrored. They only break into the debugger when
                // one is attached.
                default:
                    if (Debugger.IsAttached)
                        Debugger.Break();
                    break;
            }
        }

        /// <summary>
        /// Always null: this node exposes collections through Children, not reports.
        /// </summary>
        public object Reports
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// The name comes from a resource, and the setter discards any value.
        /// </summary>
        public override string Name { get { return LORRIRIA.Properties.Resources.FileReportCollections; } set { } }

        protected override Uri IconURI { get { return new Uri(@"/DL700;component/Resources/Folder_16x16.png", UriKind.Relative); } }

        public override bool IsReadOnly { get { return true; } }

        public override int Offset { get { return 0; } }

        public override bool CanCopyHere(DirectoryViewModel folder) { return false; }

        public override void  CopyFoldersHere(IEnumerable<DirectoryViewModel> folder)
        {
            if (Debugger.IsAttached)
                Debugger.Break();
        }

        public override void CopyObjectsHere(IEnumerable<object> o)
        {
            if (Debugger.IsAttached)
                Debugger.Break();
        }
    }
}
