using System;
using System.Collections.Generic;
using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Contains the properties of an (database prefetch) entity field group to display on the detail screen
    /// when using the visual layer WINDOWS.FORMS.
    /// </summary>
    public partial class DetailsEditGroupDefinition : 
        List<DetailsEditColumnDefinition>
    {
        #region Private members
        /// <summary>
        /// Position handed to the next column added through Add. It only grows, so removing a
        /// column never reuses its position.
        /// </summary>
        private int _lastPosition;
        private int _position;
        private string _key;
        private string _name;
        private bool _collapsed;
        private CheckDetailsEditGroupShowEventHandler _checkGroupShow;
        #endregion

        #region Construction and destruction
        /// <summary>
        /// Default constructor.
        /// </summary>
        public DetailsEditGroupDefinition()
        {
        }

        /// <summary>
        /// Constructor receiving all possible state from the caller.
        /// </summary>
        public DetailsEditGroupDefinition(int position, string key, string name, bool collapsed, CheckDetailsEditGroupShowEventHandler checkGroupShow)
        {
            Position = position;
            Key = key;
            Name = name;
            Collapsed = collapsed;
            CheckGroupShow = checkGroupShow;
        }
        #endregion

        #region Public interface

        /// <summary>
        /// The position of this group, starting at 0. When there is a default group it is always first.
        /// </summary>
        public int Position
        {
            get
            {
                return _position;
            }
            private set
            {
                _position = value;
            }
        }
        
        /// <summary>
        /// Optional key to reference this group.
        /// </summary>
        public string Key
        {
            get
            {
                return _key;
            }
            set
            {
                _key = value;
            }
        }

        /// <summary>
        /// Gets and sets the name of the group displayed to the user.
        /// </summary>
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }
        
        /// <summary>
        /// Gets and sets same are collapsed or expanded when displayed.
        /// </summary>
        public bool Collapsed
        {
            get
            {
                return _collapsed;
            }
            set
            {
                _collapsed = value;
            }
        }

        /// <summary>
        /// Gets the delegate called when the display should be shown or not.
        /// </summary>
        public CheckDetailsEditGroupShowEventHandler CheckGroupShow
        {
            get
            {
                return _checkGroupShow;
            }
            set
            {
                _checkGroupShow = value;
            }        
        }

        /// <summary>
        /// Adds a definition for a new column.
        /// </summary>
        public DetailsEditColumnDefinition Add(GlobalState owner,
            ExecutionOptions executionOptions)
        {
            // Positions follow insertion order, starting at 0.
            DetailsEditColumnDefinition result =
                new DetailsEditColumnDefinition(_lastPosition)
                    ;

            // This calls the List base Add, which does not change _lastPosition. Columns added
            // that way do not advance the counter.
            base.Add(
                result
                );

            _lastPosition++;

            return result;
        }

        /// <summary>
        /// Gets a combined list of fields to prefetch in this and other fields columns.
        /// </summary>
        public DatabaseColumnList GetFields()
        {
            // The column count is only a starting capacity; each column may contribute several
            // fields.
            DatabaseColumnList result =
                new DatabaseColumnList(this.Count);

            foreach (DetailsEditColumnDefinition columnDefinition in this)
            {
                result.AddRange(columnDefinition.GetFields());
            }

            return result;
        }

        /// <summary>
        /// True when this is the default group.
        /// </summary>
        public bool IsDefault
        {
            get
            {
                // The comparison is case-sensitive, so only the exact key "DEFAULT" marks the
                // default group.
                return this.Key == "DEFAULT";
            }
        }

        public DetailsEditGroupDefinition Clone(GlobalState owner, ExecutionOptions executionOptions)
        {
            DetailsEditGroupDefinition result = new DetailsEditGroupDefinition();

            result.CheckGroupShow = this.CheckGroupShow;
            result.Collapsed = Collapsed;
            // The counter is copied so that columns added to the clone continue after the
            // original's last position rather than restarting at 0.
            result._lastPosition = _lastPosition;
            result.Key = Key;
            result.Name = Name;
            result.Position = Position;

            foreach (DetailsEditColumnDefinition item in this)
            {
                // The columns are deep-cloned in list order, through the inherited single-argument
                // Add, so _lastPosition is not advanced a second time.
                result.Add(item.Clone(owner, executionOptions));
            }

            return result;
        }

        public override string ToString()
        {
            return StringifyFormat.FormatSafe("Group '{0}'", Name);
        }
        #endregion
    }
}
