/*
 * Holds the list of documents shown by the document window, the callback that opens one, and the
 * provider they belong to. The constructor copies the incoming documents into an observable
 * collection once, so later changes to the source sequence are not reflected. It also stores the
 * callback that the window calls on double-click with this model's provider.
 */
#nullable enable
using Draritix.Basics;
using Draritix.Data;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Draritix.Data.Providers.ExactOnline;

namespace Draritix.Producer.Windows.Forms
{
    public class ExactOnlineDocumentsViewModel : ViewModelBase
    {
        /// <summary>
        /// gets  the value of DocumentsProperty
        /// </summary>
        public ObservableCollection<EolDmsDocument> Documents
        {
            get { return GetValue<ObservableCollection<EolDmsDocument>>(DocumentsProperty); }
            set { SetValue(DocumentsProperty, value); }
        }

        public static readonly DependencyProperty DocumentsProperty =
            DependencyProperty.Register("Documents", typeof(ObservableCollection<EolDmsDocument>), typeof(ExactOnlineDocumentsViewModel));

        public Action<GlobalState, ExecutionOptions, ExactOnlineProvider, EolDmsDocument>? OpenAction
        {
            get { return GetValue<Action<GlobalState, ExecutionOptions, ExactOnlineProvider, EolDmsDocument>>(OpenActionProperty); }
            set { SetValue(OpenActionProperty, value); }
        }

        public static readonly DependencyProperty OpenActionProperty =
            DependencyProperty.Register("OpenAction", typeof(Action<GlobalState, ExecutionOptions, ExactOnlineProvider, EolDmsDocument>), typeof(ExactOnlineDocumentsViewModel));

        /// <summary>
        /// Set only in the constructor and exposed read-only, so OpenAction always receives the
        /// provider given to the constructor.
        /// </summary>
        private readonly ExactOnlineProvider _provider;

        public ExactOnlineProvider Provider { get => this._provider; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExactOnlineDocumentsViewModel"/> class.
        /// </summary>
        public ExactOnlineDocumentsViewModel(
            GlobalState owner,
            ExecutionOptions executionOptions,
            ExactOnlineProvider provider,
            IEnumerable<IDmsDocument> documents,
            Action<GlobalState, ExecutionOptions, ExactOnlineProvider, EolDmsDocument>? openAction) : base(owner, executionOptions)
        {
            this._provider = provider;

            // The collection constructor reads the whole Cast sequence at once; an element that is
            // not an EolDmsDocument throws InvalidCastException and a null sequence throws
            // ArgumentNullException, so the constructor fails before any property is set.
            this.Documents = new ObservableCollection<EolDmsDocument>(documents.Cast<EolDmsDocument>());
            this.OpenAction = openAction;
        }
    }
}
