/*
 * Wraps one user-role assignment entity as a grid cell with a granted flag that can be toggled. It
 * remembers the flag as loaded or last saved in order to report Changed, and raises property
 * change notifications so bound cells refresh. Save turns the flag into a delete or a save of the
 * entity.
 */
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;
using System;
using System.ComponentModel;

namespace Draritix.Producer.Windows.Forms;

public class UserRoleWrapper
    : IPrivilegeWrapper
      , INotifyPropertyChanged
{
    public event
        PropertyChangedEventHandler?
        PropertyChanged;

    private Boolean
        _initialAllow;

    private Boolean
        _allow;

    public UserRoleWrapper(
        FenladexUserRolesVEntity
            entity
        ,
        Boolean
            allow
            ,
        Boolean
            canChangePrivilege
        )
    {
        this.Entity = entity;
        // _allow starts false, so passing true runs the setter's notifications. Changed then
        // starts false because both fields hold the same value.
        this.Allow = _initialAllow = allow;
        this.CanChangePrivilege = canChangePrivilege;
    }

    public Boolean
        CanChangePrivilege
        { get; private set; }

    public FenladexUserRolesVEntity
        Entity
    {
        get;
        private set;
    }

    public String
        Label
    {
        get
        {
            return
                !this.Allow
                    ? "-"
                    : "Y"
                ;
        }
    }

    public Boolean
        Allow
    {
        get => _allow;
        private set
        {
            // Notifies only on a real change. Label is not raised here, but SetLevel raises it.
            if (_allow != value)
            {
                _allow = value;

                OnPropertyChanged("Allow");
                OnPropertyChanged("Level");
                OnPropertyChanged("Changed");
            }
        }
    }

    public PrivilegeLevel
        Level
    {
        get
        {
            return
                !this.Allow
                    ? PrivilegeLevel.NoRights
                    : PrivilegeLevel.ReadWrite
                ;
        }
    }

    public PrivilegeLevel
        NextLevel
    {
        get
        {
            return
                !this.Allow
                    ? PrivilegeLevel.ReadWrite
                    : PrivilegeLevel.NoRights
                ;
        }
    }

    public void
        SetLevel(
            PrivilegeLevel
                level
        )
    {
        // Without the change privilege every request is ignored. Any level other than NoRights
        // grants the role.
        if (!this.CanChangePrivilege)
        {
            return;
        }

        this.Allow
            =
            level != PrivilegeLevel.NoRights
            ;

        OnPropertyChanged("Level");
        OnPropertyChanged("Changed");
        OnPropertyChanged("Label");
    }

    public Boolean
        Changed
    {
        get
        {
            return
                _allow != _initialAllow
                ;
        }
    }

    public void
        Save(
            GlobalState owner,
            ExecutionOptions
                executionOptions
        )
    {
        // A revoked assignment is deleted only if the entity is not new; a granted one is saved
        // only when the entity reports IsDirty.
        if (!this.Allow)
        {
            if (!this.Entity.IsNew)
            {
               this.Entity.Delete(owner, executionOptions);
            }
        }
        else if (this.Entity.IsDirty)
        {
            this.Entity.Save(owner, executionOptions);
        }

        // The current flag becomes the new baseline, so Changed reads false until the next edit.
        _initialAllow = Allow;

        OnPropertyChanged("Changed");
    }

    private void OnPropertyChanged(String propertyName)
    {
        PropertyChanged
            ?
            .Invoke(this
                  , new PropertyChangedEventArgs(
                      propertyName
                  )
            );
    }
}
