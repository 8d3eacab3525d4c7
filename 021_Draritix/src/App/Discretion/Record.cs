/*
 * Holds one record's descriptive data as plain mutable fields, each read and written unchanged
 * through a matching property with no validation, so any value, including null, is stored as
 * given.
 */
namespace App.Discretion;
class Record
{
string title;

string summary;

string author;

/// <summary>
/// Nullable, so an unknown size stays null rather than reading as zero.
/// </summary>
System.Nullable<long> size;

/// <summary>
/// Defaults to false until a caller sets it.
/// </summary>
bool isPublished;

string category;

string description;

/// <summary>
/// Nothing here relates the two timestamps, so an update time earlier than the creation time is
/// accepted.
/// </summary>
System.Nullable<System.DateTime> createdAt;
System.Nullable<System.DateTime> updatedAt;

/// <summary>
/// Not nullable, so it reads 0 until assigned; no setter here increments it.
/// </summary>
long revision;

string url;

string path;

string language;

string tags;

string notes;

/// <summary>
/// No range check is applied, so any short value or null is kept.
/// </summary>
System.Nullable<short> rating;

string reference;

public string Title
{
get
{
return title;
}
set
{
title=value;
}
}
public string Summary
{
get
{
return summary;
}
set
{
summary=value;
}
}

public string Author
{
get
{
return author;
}
set
{
author=value;
}
}
public System.Nullable<long> Size
{
get
{
return size;
}
set
{
size=value;
}
}
public bool IsPublished
{
get
{
return isPublished;
}
set
{
isPublished=value;
}
}

public string Category
{
get
{
return category;
}
set
{
category=value;
}
}

public string Description
{
get
{
return description;
}
set
{
description=value;
}
}
public System.Nullable<System.DateTime> CreatedAt
{
get
{
return createdAt;
}
set
{
createdAt=value;
}
}

public System.Nullable<System.DateTime> UpdatedAt
{
get
{
return updatedAt;
}
set
{
updatedAt=value;
}
}

public long Revision
{
get
{
return revision;
}
set
{
revision=value;
}
}

public string Url
{
get
{
return url;
}
set
{
url=value;
}
}

public string Path
{
get
{
return path;
}
set
{
path=value;
}
}

public string Language
{
get
{
return language;
}
set
{
language=value;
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
tags=value;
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
notes=value;
}
}
public System.Nullable<short> Rating
{
get
{
return rating;
}
set
{
rating=value;
}
}

public string Reference
{
get
{
return reference;
}
set
{
reference=value;
}
}
}
