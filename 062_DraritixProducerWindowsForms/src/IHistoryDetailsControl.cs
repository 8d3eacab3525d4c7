using System.Windows.Forms;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// A details control that the history form shows a past version of an entity in: it hands out a read-only
    /// copy of itself, which is docked, given the entity and initialized (written from HistoryDetailsForm).
    /// </summary>
    public interface IHistoryDetailsControl<E>
    {
        IHistoryDetailsControl<E> RetrieveHistoryDetailsBase();

        Control Control { get; }

        bool PreventAddToolbars { get; set; }

        void SetDataSource(E entity);

        void Initialize(IDocumentManager documentManager);

        void Activate();
    }

    /// <summary>
    /// The same job under the name that the details pane implements: a new instance, its entity, and the control
    /// (written from DetailsBase).
    /// </summary>
    public interface IFactoryProvider<T>
    {
        IFactoryProvider<T> CreateNew();

        void SetDataSource(T dataItem);

        Control AsControl { get; }
    }

    /// <summary>
    /// The same job under the name that the property grid implements: a read-only instance, its entity, and the
    /// control (written from PropertyGridBase).
    /// </summary>
    public interface IReadOnlyControlFromEntity<T>
    {
        IReadOnlyControlFromEntity<T> CreateInstance();

        void SetItem(T entity);

        Control Control { get; }
    }
}
