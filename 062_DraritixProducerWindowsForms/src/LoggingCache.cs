/*
 * Holds one log record as a serializable, mutable object. The full constructor fills every field
 * except StackTrace, which can only be set through its property. ToString flattens the record into
 * a single semicolon-separated line.
 */
using System;

using Draritix.Producer.Data;
using Draritix.Windows.Forms;
using Draritix.Data;

namespace Draritix.Producer.Windows.Forms
{
  [Serializable]
  public class LoggingCache
  {
    /// <summary>
    /// Leaves every string null, Time at DateTime.MinValue and ErrorShownToUser false, so the
    /// properties must be set afterwards.
    /// </summary>
    public LoggingCache()
    {
    }

    public LoggingCache(
      DateTime time,
      String errorMessage,
      String applicationUser,
      String machineUser,
      String machineName,
      String applicationName,
      String sqlStatement,
      String parameters,
      LoggingLevel level,
      String validationName,
      bool   errorShownToUser)
    {
      Time = time;
      ErrorMessage = errorMessage;
      ApplicationUser = applicationUser;
      MachineUser = machineUser;
      MachineName = machineName;
      ApplicationName = applicationName;
      SqlStatement = sqlStatement;
      Parameters = parameters; 
      Level = level;
      ValidationName = validationName;
      ErrorShownToUser = errorShownToUser;
    }

    public DateTime Time { get; set; }

    public String ErrorMessage { get; set; }

    public String StackTrace { get; set; }

    public String ApplicationUser { get; set; }

    public String MachineUser { get; set; }

    public String MachineName { get; set; }

    public String ApplicationName { get; set; }
    
    public String SqlStatement { get; set; }

    public String Parameters { get; set; }

    public LoggingLevel Level { get; set; }

    public String ValidationName { get; set; }

    public bool ErrorShownToUser { get; set; }

    public override String ToString()
    {
	    // The zone name shown is the machine's standard-time name, read when ToString runs, and is
	    // not derived from Time. StackTrace is not part of the output, and null strings format as
	    // empty.
	    return String.Format("Time={0}[{1}];Level={2};AppUser={3};MachineUser={4};Mach={5};App={6};Validation={7};SQLStatement={8}; Parameters={9};ErrorMessage={10};ErrorShownToUser={11}",
	      new object[]
	        {
	          Time,
            TimeZone.CurrentTimeZone.StandardName,
	          Level,
	          ApplicationUser,
	          MachineUser,
	          MachineName,
	          ApplicationName,
	          ValidationName,
	          SqlStatement,
	          Parameters,
	          ErrorMessage,
            ErrorShownToUser
	        }
	      );
    }
  }
}
