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
    public partial class DetailsGroupDefinition : Dictionary<int, DetailsColumnDefinition>
    {
        #region Private members
        /// <summary>
        /// Dictionary key for the next column added through Add. Keys only grow and are not reused
        /// after a removal.
        /// </summary>
        private int _lastPosition;
        private int _position;
        private string _key;
        private string _name;
        private bool _collapsed;
        private CheckDetailsGroupShowEventHandler _checkGroupShow;
        #endregion

        #region Construction and destruction
        /// <summary>
        /// Default constructor.
        /// </summary>
        public DetailsGroupDefinition()
        {
        }

        /// <summary>
        /// Constructor receiving all possible state from the caller.
        /// </summary>
        public DetailsGroupDefinition(int position, string key, string name, bool collapsed, CheckDetailsGroupShowEventHandler checkGroupShow)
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
        /// Key of this group.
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
        public CheckDetailsGroupShowEventHandler CheckGroupShow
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
        public DetailsColumnDefinition Add(GlobalState owner,
            ExecutionOptions executionOptions
            )
        {
            DetailsColumnDefinition result =
                new DetailsColumnDefinition(this._lastPosition)
                    ;

            // AddSafe is given the owner and execution options along with the key, which keeps the
            // column stored under the same number as its own position.
            this.AddSafe(
                owner,
                executionOptions,
                _lastPosition,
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
            DatabaseColumnList result = 
                new DatabaseColumnList(this.Values.Count);

            foreach (DetailsColumnDefinition columnDefinition in Values)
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
                // The comparison is case-sensitive; only the exact key "DEFAULT" marks the default
                // group.
                return this.Key == "DEFAULT";
            }
        }

        public DetailsGroupDefinition Clone(GlobalState owner, ExecutionOptions executionOptions)
        {
            DetailsGroupDefinition result = new DetailsGroupDefinition();

            result.CheckGroupShow = this.CheckGroupShow;
            result.Collapsed = Collapsed;
            // The counter is copied so that new columns on the clone get keys after the existing
            // ones, instead of clashing with key 0.
            result._lastPosition = _lastPosition;
            result.Key = Key;
            result.Name = Name;
            result.Position = Position;

            foreach (KeyValuePair<int, DetailsColumnDefinition> item in this)
            {
                // Each column is cloned under its original key, so positions and keys stay the
                // same in the copy.
                result.AddSafe(owner, executionOptions, item.Key, item.Value.Clone(owner, executionOptions));
            }

            return result;
        }
        #endregion
    }
}
