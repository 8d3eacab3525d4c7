/*
 * Represents one grid cell as a role-function grant entity with read and write flags. It compares
 * the flags against baseline values to report Changed and raises property notifications so bound
 * cells refresh. SetLevel changes the flags through PrivilegeLevel when permitted. Save deletes,
 * updates or inserts the entity and then resets the baseline.
 */
using System.ComponentModel;

using Draritix.Basics;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms;

public class RoleFunctionWrapper
    : IPrivilegeWrapper
    , INotifyPropertyChanged
{
    private bool _canChangePrivilege;
    private FenladexRoleFunctionsVEntity _entity;
    /// <summary>
    /// Baseline values as loaded or last saved; Changed compares the current flags against them.
    /// </summary>
    private bool _readBefore;
    private bool _writeBefore;
    private bool _read;
    private bool _write;

    public event PropertyChangedEventHandler PropertyChanged;

    public RoleFunctionWrapper(
      FenladexRoleFunctionsVEntity entity
    , bool allowRead
    , bool allowWrite
    , bool canChangePrivilege
    )
    {
        Entity    = entity;
        // Baseline and current values start equal, so a fresh wrapper reports Changed as false.
        AllowRead = _readBefore = allowRead;
        AllowWrite = _writeBefore = allowWrite;
        CanChangePrivilege = canChangePrivilege;
    }

    public bool CanChangePrivilege 
    { 
        get => _canChangePrivilege;
        private set => _canChangePrivilege = value; 
    }

    public FenladexRoleFunctionsVEntity Entity
    {
        get => _entity;
        private set => _entity = value;
    }

    public string Label
    {
      get
      {
        // Both flags give "R&W" and read alone gives "R". Write without read falls through to "-".
        if (AllowRead
            && AllowWrite)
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
      get => _read;
      private set
      {
        // Equal values return early, so no notifications fire.
        if (_read == value)
        {
          return;
        }

        _read = value;
        FirePropertyChanged(nameof(AllowRead));
        // Level and Changed derive from this flag, so their bindings are refreshed too.
        FirePropertyChanged(nameof(this.Level));
        FirePropertyChanged(nameof(this.Changed));
      }
    }

    public bool AllowWrite
    {
      get => _write;
      private set
      {
        if (_write == value)
        {
          return;
        }

        _write = value;
        FirePropertyChanged(nameof(this.AllowWrite));
        FirePropertyChanged(nameof(this.Level));
        FirePropertyChanged(nameof(this.Changed));
      }
    }

    public PrivilegeLevel Level
    {
      get
      {
        // Write takes precedence, so it yields ReadWrite whatever the read flag is.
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

    public PrivilegeLevel NextLevel
    {
      get
      {
        // Cycles NoRights → Read → ReadWrite → NoRights.
        switch (this.Level)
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

    public void SetLevel(PrivilegeLevel level)
    {
      // Without permission the call is silently ignored.
      if (!CanChangePrivilege)
      {
        return;
      }

      if (level == PrivilegeLevel.NoRights)
      {
        this.AllowWrite = false;
        this.AllowRead = false;
      }
      else
      {
        // Any level other than NoRights grants read; only ReadWrite also grants write.
        this.AllowRead = true;
        this.AllowWrite = level == PrivilegeLevel.ReadWrite;
      }

      FirePropertyChanged(nameof(this.Level));
      FirePropertyChanged(nameof(this.Changed));
      // Label is raised only here, not by the flag setters.
      FirePropertyChanged(nameof(this.Label));
    }

    public bool Changed
    {
      get
      {
        return this.AllowRead != _readBefore
            || this.AllowWrite != _writeBefore;
      }
    }

    public void Save(
      GlobalState            owner
    , ExecutionOptions executionOptions
    )
    {
      // No read access means the grant is removed. An existing row is deleted, and a never-saved
      // placeholder needs nothing.
      if (!this.AllowRead)
      {
        if (!this.Entity.IsNew)
        {
          this.Entity.Delete(
            owner
          , executionOptions
          );
        }
      }
      else
      {
        // The flag is assigned only when write access changed.
        if (this.AllowWrite != _writeBefore)
        {
          Entity.rfn_changes_allowed_flag
            = this.AllowWrite;
        }

        if (this.Entity.IsDirty)
        {
          this.Entity.Save(
            owner
          , executionOptions
          );
        }
      }

      // Resets the baseline so Changed becomes false after saving.
      _readBefore  = this.AllowRead;
      _writeBefore = this.AllowWrite;
      FirePropertyChanged(nameof(this.Changed));
    }

    private void FirePropertyChanged(string propertyName)
    {
      PropertyChanged?.Invoke(
        this
      , new PropertyChangedEventArgs(propertyName)
      );
    }
}
