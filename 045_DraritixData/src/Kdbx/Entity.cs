/*
 * Holds one record as plain fields behind get/set properties, with no logic, validation or
 * constructor. Besides scalar strings, flags and an icon number, it carries a string dictionary, a
 * string list, a list of string pairs and a list of nested Entity objects. Setters store the
 * reference they are given, so any assigned collection stays shared with whoever else holds it.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

using Draritix.Basics;

namespace Draritix.Data.Kdbx;

public class Entity
{
    private string id;

    /// <summary>
    /// Defaults to 0 on a new instance; no range is enforced.
    /// </summary>
    private int iconId;

    /// <summary>
    /// Only a string; nothing here checks that it matches the Id of any other Entity.
    /// </summary>
    private string parentEntryId;

    private string name;

    private EntityType type;

    private string title;

    private string username;

    private string password;

    private string url;

    private string notes;

    /// <summary>
    /// Expires and ExpiryTime are independent: setting one never updates the other, so Expires may
    /// be true while ExpiryTime is null.
    /// </summary>
    private bool expires;

    private DateTime? expiryTime;

    private string customForegroundColor;

    private string customBackgroundColor;

    private string tags;

    private string overrideUrl;

    private bool autoType;

    /// <summary>
    /// All four collection fields start null because nothing initializes them; a caller must assign
    /// a collection before adding to it, or the Add call throws NullReferenceException.
    /// </summary>
    private Dictionary<string, string> stringFields;

    private List<string> fileAttachments;

    /// <summary>
    /// As a list of pairs, unlike the dictionary above, this keeps insertion order and allows the
    /// same key more than once.
    /// </summary>
    private List<KeyValuePair<string, string>> customSequences;

    /// <summary>
    /// Entries are Entity objects themselves, so each can carry its own HistoryEntries, nested to
    /// any depth.
    /// </summary>
    private List<Entity> historyEntries;

    public string Id
    {
        get
        {
            return id;
        }
        set
        {
            id = value;
        }
    }

    public int IconId
    {
        get
        {
            return iconId;
        }
        set
        {
            iconId = value;
        }
    }

    public string ParentEntryId
    {
        get
        {
            return parentEntryId;
        }
        set
        {
            parentEntryId = value;
        }
    }

    public string Name
    {
        get
        {
            return name;
        }
        set
        {
            name = value;
        }
    }

    public EntityType Type
    {
        get
        {
            return type;
        }
        set
        {
            type = value;
        }
    }

    public string Title
    {
        get
        {
            return title;
        }
        set
        {
            title = value;
        }
    }

    public string Username
    {
        get
        {
            return username;
        }
        set
        {
            username = value;
        }
    }

    public string Password
    {
        get
        {
            return password;
        }
        set
        {
            password = value;
        }
    }

    public string URL
    {
        get
        {
            return url;
        }
        set
        {
            url = value;
        }
    }

    public string Notes
    {
        get
        {
            return notes;
        }
        set
        {
            notes = value;
        }
    }

    public bool Expires
    {
        get
        {
            return expires;
        }
        set
        {
            expires = value;
        }
    }

    /// <summary>
    /// Nullable, so a missing time is null rather than DateTime.MinValue.
    /// </summary>
    public DateTime? ExpiryTime
    {
        get
        {
            return expiryTime;
        }
        set
        {
            expiryTime = value;
        }
    }

    public string CustomForegroundColor
    {
        get
        {
            return customForegroundColor;
        }
        set
        {
            customForegroundColor = value;
        }
    }

    public string CustomBackgroundColor
    {
        get
        {
            return customBackgroundColor;
        }
        set
        {
            customBackgroundColor = value;
        }
    }

    public string Tags
    {
        get
        {
            return tags;
        }
        set
        {
            tags = value;
        }
    }

    public string OverrideUrl
    {
        get
        {
            return overrideUrl;
        }
        set
        {
            overrideUrl = value;
        }
    }

    public bool AutoType
    {
        get
        {
            return autoType;
        }
        set
        {
            autoType = value;
        }
    }

    /// <summary>
    /// Dictionary keys are unique: the indexer overwrites an existing key, while Add with a
    /// duplicate or a null key throws.
    /// </summary>
    public Dictionary<string, string> StringFields
    {
        get
        {
            return stringFields;
        }
        set
        {
            stringFields = value;
        }
    }

    public List<string> FileAttachments
    {
        get
        {
            return fileAttachments;
        }
        set
        {
            fileAttachments = value;
        }
    }

    public List<KeyValuePair<string, string>> CustomSequences
    {
        get
        {
            return customSequences;
        }
        set
        {
            customSequences = value;
        }
    }

    public List<Entity> HistoryEntries
    {
        get
        {
            return historyEntries;
        }
        set
        {
            historyEntries = value;
        }
    }
}
