/*
 * Wraps one user-application row as a bindable grid cell value. It holds the read and write flags,
 * the flags as they were at load or last save, and whether the cell may be changed. The privilege
 * level is derived from the two flags, SetLevel changes them unless changing is forbidden, and
 * Changed compares them with the starting values. Save deletes, updates or inserts the entity to
 * match, then makes the current flags the new baseline; property change notifications keep bound
 * editors current.
 */
using System.ComponentModel;

using Draritix.Basics;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms
{
  /// <summary>
  /// Wrapper for the privilege of application users.
  /// </summary>
  /// <remarks>
  /// EF does not allow data binding to value types; that's why this wrapper has been created.
  /// </remarks>
  public class ApplicationUserWrapper : IPrivilegeWrapper, INotifyPropertyChanged
  {
    /// <summary>
    /// The baseline for Changed; Save resets both fields to the current flags.
    /// </summary>
    private bool _allowReadAtStart;
    private bool _allowWriteAtStart;

    public event PropertyChangedEventHandler PropertyChanged;

    public ApplicationUserWrapper(FenladexApplicationUsersVEntity entity, bool allowRead, bool allowWrite, bool canChangePrivilege)
    {
      Entity         = entity;
      AllowRead      = _allowReadAtStart  = allowRead;
      AllowWrite     = _allowWriteAtStart = allowWrite;
      CanChangePrivilege     = canChangePrivilege;
    }

    public bool CanChangePrivilege
    {
      get => _canChangePrivilege;
      private set => _canChangePrivilege = value;
    }

    public FenladexApplicationUsersVEntity Entity
    {
      get => _entity;
      private set => _entity = value;
    }

    public string Label
    {
      get
      {
        if (AllowRead && AllowWrite)
        {
          return "R&W";
        }

        if (AllowRead)
        {
          return "R";
        }

        return "-";
      }
    }

    public bool AllowRead
    {
      get => _allowRead;
      private set
      {
        if (_allowRead != value)
        {
          _allowRead = value;

          UpdateChanges("AllowRead");
          UpdateChanges("Level");
          UpdateChanges("Changed");
        }
      }
    }

    public bool AllowWrite
    {
      get => _allowWrite;
      private set
      {
        if (_allowWrite != value)
        {
          _allowWrite = value;

          UpdateChanges("AllowWrite");
          UpdateChanges("Level");
          UpdateChanges("Changed");
        }
      }
    }

    public PrivilegeLevel Level
    {
      get
      {
        if (AllowWrite)
        {
          return PrivilegeLevel.ReadWrite;
        }

        if (AllowRead)
        {
          return PrivilegeLevel.Read;
        }

        return PrivilegeLevel.NoRights;
      }
    }

    /// <summary>
    /// Cycles NoRights → Read → ReadWrite → NoRights, e.g. a Read cell moves to ReadWrite.
    /// </summary>
    public PrivilegeLevel NextLevel
    {
      get
      {
        switch (Level)
        {
          case PrivilegeLevel.NoRights:
            return PrivilegeLevel.Read;
          case PrivilegeLevel.Read:
            return PrivilegeLevel.ReadWrite;
          default:
            return PrivilegeLevel.NoRights;
        }
      }
    }

    /// <summary>
    /// Has no effect when CanChangePrivilege is false. For example, going from ReadWrite to Read
    /// keeps AllowRead true and clears AllowWrite. Label is raised here because the flag setters do
    /// not raise it.
    /// </summary>
    public void SetLevel(PrivilegeLevel level)
    {
      if (!CanChangePrivilege)
      {
        return;
      }

      if (level == PrivilegeLevel.NoRights)
      {
        AllowWrite = false;
        AllowRead  = false;
      }
      else
      {
        AllowRead  = true;
        AllowWrite = level == PrivilegeLevel.ReadWrite;
      }

      UpdateChanges("Level");
      UpdateChanges("Changed");
      UpdateChanges("Label");
    }

    public bool Changed => _allowRead != _allowReadAtStart || _allowWrite != _allowWriteAtStart;

    /// <summary>
    /// Without read access, a stored entity is deleted and a new one is left unsaved. With read
    /// access, the write flag is copied when the entity is new or the write flag changed, and the
    /// entity is saved only if it reports itself dirty.
    /// </summary>
    public void Save(GlobalState owner, ExecutionOptions executionOptions)
    {
      if (!AllowRead)
      {
        // Did exist before? Then remove it.
        if (!Entity.IsNew)
        {
          Entity.Delete(owner, executionOptions);
        }
      }
      else
      {
        if (Entity.IsNew || AllowWrite != _allowWriteAtStart)
        {
          Entity.aur_changes_allowed_flag = AllowWrite;
        }

        if (Entity.IsDirty)
        {
          Entity.Save(owner, executionOptions);
        }
      }

      // After saving, the current flags become the baseline, so Changed reads false until the next
      // edit.
      _allowReadAtStart  = AllowRead;
      _allowWriteAtStart = AllowWrite;

      UpdateChanges("Changed");
    }

    private void UpdateChanges(string name)
    {
      PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
    }

    private bool _allowRead;
    private bool _allowWrite;
    private FenladexApplicationUsersVEntity _entity;
    private bool _canChangePrivilege;
  }
}
