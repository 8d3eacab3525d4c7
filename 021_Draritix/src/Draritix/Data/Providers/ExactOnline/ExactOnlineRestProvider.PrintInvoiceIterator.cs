using System;
using System.Collections;
using System.Collections.Generic;

using Draritix.Basics;

namespace Draritix.Data.Providers.ExactOnline
{
    // The enumeration of the invoice print's rows (ExactOnlineRestProvider.Selectors.cs declares the iterator, its state,
    // thread and Dispose): the rows are those of InvoiceSendContext.PrintInvoice, read when enumerated. Written
    // from the declaration, as no file holds the rest.
    public partial class ExactOnlineRestProvider
    {
        private sealed partial class InvoiceSendContext
        {
            private sealed partial class PrintInvoiceIterator
            {
                private IEnumerator<ISparseArray> rows;

                public ISparseArray Current => current;

                object IEnumerator.Current => current;

                public bool MoveNext()
                {
                    if (state == 0)
                    {
                        rows = Container.PrintInvoice().GetEnumerator();
                        state = 1;
                    }

                    if (state == 1 && rows.MoveNext())
                    {
                        current = rows.Current;
                        return true;
                    }

                    state = -1;
                    return false;
                }

                void IEnumerator.Reset() => throw new NotSupportedException();

                public IEnumerator<ISparseArray> GetEnumerator()
                {
                    // The first enumeration on the creating thread uses this instance; any other gets its own.
                    if (state == -2 && initialThreadId == Environment.CurrentManagedThreadId)
                    {
                        state = 0;
                        return this;
                    }

                    return new PrintInvoiceIterator(0) { Container = Container };
                }

                IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
            }
        }
    }
}
