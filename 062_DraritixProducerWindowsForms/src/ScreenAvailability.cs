using System;
using System.Collections.Generic;
using Draritix.Data;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Defines a collection of available screens desribing the current state of a entity.
    /// </summary>
    public class ScreenAvailability
    {
        private List<Type>[] lists;
        private List<Type> list;
        private List<Type> detail;
        private List<Type> summary;
        private List<Type> summaryForm;
        private List<Type> edit;
        private List<Type> editForm;
        private List<Type> search;
        private List<Type> other;

        /// <summary>
        /// Default constructor for this instance.
        /// </summary>
        public ScreenAvailability()
        {
            // Each slot is filled through its property getter, so the getter creates the list now
            // and the array holds the same instances the properties return. Adding to Detail later
            // is therefore visible through All.
            lists = new List<Type>[8];

            lists[0] = this.Detail;
            lists[1] = this.Edit;
            lists[2] = this.EditForm;
            lists[3] = this.List;
            lists[4] = this.Other;
            lists[5] = this.Search;
            lists[6] = this.Summary;
            lists[7] = this.SummaryForm;
        }

        /// <summary>
        /// Returns a variable of type IFactory
        /// </summary>
        public IFactory Factory { get; set; }

        /// <summary>
        /// Returns a List of all items of a certain type.
        /// </summary>
        public List<Type> List
        {
            get
            {
                if (list == null)
                {
                    list = new List<Type>();
                }
                return list;
            }
        }

        /// <summary>
        /// Returns a List of all items of a certain type.
        /// </summary>
        public List<Type> Detail
        {
            get
            {
                if (detail == null)
                {
                    detail = new List<Type>();
                }
                return detail;
            }
        }

        /// <summary>
        /// Returns a List of all items of a certain type.
        /// </summary>
        public List<Type> Summary
        {
            get
            {
                if (summary == null)
                {
                    summary = new List<Type>();
                }
                return summary;
            }
        }

        /// <summary>
        /// Returns a List of all items of a certain type.
        /// </summary>
        public List<Type> SummaryForm
        {
            get
            {
                if (summaryForm == null)
                {
                    summaryForm = new List<Type>();
                }
                return summaryForm;
            }
        }

        /// <summary>
        /// Returns a List of all items.
        /// </summary>
        public List<Type> Edit
        {
            get
            {
                if (edit == null)
                {
                    edit = new List<Type>();
                }
                return edit;
            }
        }

        /// <summary>
        /// Returns a List of all items.
        /// </summary>
        public List<Type> EditForm
        {
            get
            {
                if (editForm == null)
                {
                    editForm = new List<Type>();
                }
                return editForm;
            }
        }

        /// <summary>
        /// Returns a List of all items.
        /// </summary>
        public List<Type> Search
        {
            get
            {
                if (search == null)
                {
                    search = new List<Type>();
                }
                return search;
            }
        }

        /// <summary>
        /// Returns a List of all items of a certain type.
        /// </summary>
        public List<Type> Other
        {
            get
            {
                if (other == null)
                {
                    other = new List<Type>();
                }
                return other;
            }
        }

        /// <summary>
        /// Returns an Array of all items.
        /// </summary>
        public List<Type>[] All
        {
            get
            {
                return lists;
            }
        }

        /// <summary>
        /// Return the maximum number of items in a single list
        /// </summary>
        public int MaxItems
        {
            get
            {
                int maxItems = 0;

                // Every slot is non-null because the constructor filled all eight, so there is no
                // null check here.
                foreach (List<Type> list in lists)
                {
                    if (list.Count > maxItems)
                    {
                        maxItems = list.Count;
                    }
                }

                return maxItems;
            }
        }
    }
}
