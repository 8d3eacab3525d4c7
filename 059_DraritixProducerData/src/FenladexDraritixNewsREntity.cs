/*
 * Exposes one news row as typed properties. Each property reads or writes its column through
 * EntityBase's GetField and SetField, keyed by the matching definition in
 * FenladexDraritixNewsRFields.Current. The values therefore live in the base's field and value
 * lists, not in backing fields declared here.
 */
using Draritix.Data;
using System;
using System.Collections.Generic;
using Accessors;

namespace Draritix.Producer.Data
{
  public class FenladexDraritixNewsREntity : EntityBase
  {
    /// <summary>
    /// All three arguments are required. The factory is always taken from DataContext.Current, so
    /// reading its member throws NullReferenceException if no current context is set when the
    /// entity is built.
    /// </summary>
    public FenladexDraritixNewsREntity(DateTime? pointInTime, List<FieldDefinition> fields, List<object> values)
      : base(DataContext.Current.FenladexDraritixNewsRFactory, pointInTime, fields, values)
    {
    }

    /// <summary>
    /// Create a new entity that is a clone of the current one.
    /// </summary>
    public FenladexDraritixNewsREntity Clone()
    {
       // The cast throws InvalidCastException if the object the base returns is not of this type.
       // A successful cast gives callers a typed copy without a cast of their own.
       return (FenladexDraritixNewsREntity)base.Clone();
    }

    public string code
    {
      get { return GetField<string>(FenladexDraritixNewsRFields.Current.code); }
      set { SetField(FenladexDraritixNewsRFields.Current.code, value); }
    }

    public DateTime? date_published
    {
      get { return GetField<DateTime?>(FenladexDraritixNewsRFields.Current.date_published); }
      set { SetField(FenladexDraritixNewsRFields.Current.date_published, value); }
    }

    public string enclosure_url
    {
      get { return GetField<string>(FenladexDraritixNewsRFields.Current.enclosure_url); }
      set { SetField(FenladexDraritixNewsRFields.Current.enclosure_url, value); }
    }

    public string enclosure_url_https
    {
      get { return GetField<string>(FenladexDraritixNewsRFields.Current.enclosure_url_https); }
      set { SetField(FenladexDraritixNewsRFields.Current.enclosure_url_https, value); }
    }

    public string excerpt_html
    {
      get { return GetField<string>(FenladexDraritixNewsRFields.Current.excerpt_html); }
      set { SetField(FenladexDraritixNewsRFields.Current.excerpt_html, value); }
    }

    public string excerpt_txt
    {
      get { return GetField<string>(FenladexDraritixNewsRFields.Current.excerpt_txt); }
      set { SetField(FenladexDraritixNewsRFields.Current.excerpt_txt, value); }
    }

    public string hyperlink
    {
      get { return GetField<string>(FenladexDraritixNewsRFields.Current.hyperlink); }
      set { SetField(FenladexDraritixNewsRFields.Current.hyperlink, value); }
    }

    /// <summary>
    /// The id is typed as a nullable decimal, so callers must handle null instead of assuming a
    /// number.
    /// </summary>
    public Decimal? id
 {
      get { return GetField<Decimal?>(FenladexDraritixNewsRFields.Current.id); }
      set { SetField(FenladexDraritixNewsRFields.Current.id, value); }
    }

    public string title
    {
      get { return GetField<string>(FenladexDraritixNewsRFields.Current.title); }
      set { SetField(FenladexDraritixNewsRFields.Current.title, value); }
    }
  }
}
