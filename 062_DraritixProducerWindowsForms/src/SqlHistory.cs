/*
 * Records one SQL execution: its duration, affected row count, start time, statement text and a
 * name, each a settable property over a private field. The class is marked serializable, so whole
 * instances can pass through .NET serialization. The parameterless constructor leaves the numbers
 * zero, the strings null and Started at DateTime.MinValue.
 */
using System;

namespace Draritix.Producer.Windows.Forms
{
  [Serializable()]
  public class SqlHistory
  {
    #region constructors.

    public SqlHistory()
    {
    }

    public SqlHistory(double executionTime, int rowsAffected, DateTime started, string sql, string name)
      : base()
    {
      this.executionTime = executionTime;
      this.rowsAffected = rowsAffected;
      this.started = started;
      this.sql = sql;
      this.name = name;
    }    
    
    #endregion
    
    #region private data members.
    
    private double executionTime;
    /// <summary>
    /// Stored exactly as given; nothing here rejects negative counts.
    /// </summary>
    private int rowsAffected;
    private DateTime started;
    private string sql;
    private string name;

      public double ExecutionTime
    {
      get
      {
        return this.executionTime;
      }

      set
      {
        this.executionTime = value;
      }
    }

      public int RowsAffected
    {
      get
      {
        return this.rowsAffected;
      }

      set
      {
        this.rowsAffected = value;
      }
    }

      public DateTime Started
    {
      get
      {
        return this.started;
      }

      set
      {
        this.started = value;
      }
    }

      public string Sql
    {
      get
      {
        return this.sql;
      }

      set
      {
        this.sql = value;
      }
    }

      public string Name
    {
      get
      {
        return this.name;
      }

      set
      {
        this.name = value;
      }
    }

    #endregion
  }
}
