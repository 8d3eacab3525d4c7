/*
 * Renders one field definition as readable text in the form table.field (type(lengths), flags).
 * AccountViewDataTypes turns the stored type code, length and decimals into a database type name
 * and size properties, and the boolean columns add the trailing flags.
 */
using System.Collections.Concurrent;
using System.Text;
using Draritix.Basics;

namespace Draritix.Data.Providers.AccountView;

/// <summary>
/// The definitions of the fields of the tables.
/// </summary>
internal partial class DCT_FLD
{
  public string ToString(GlobalState owner, ExecutionOptions executionOptions)
  {
    var result = new StringBuilder(64);

    // Type code "M" gets no maximum length, so it gives GetDataTypeProperties no length to work
    // from.
    int? maximumLength = FIELD_TYPE == "M" ? null : FIELD_LEN;

    // The minimum length starts equal to FIELD_LEN, and it is this value, not maximumLength, that
    // is passed on together with FIELD_DEC.
    int? minimumLength = maximumLength;
    short? precision = FIELD_DEC;

    string dateType = AccountViewDataTypes.AccountViewDataTypeToDatabaseDataType(owner, executionOptions, FIELD_TYPE, FIELD_NAME, DBF_NAME);

    (int? maximumLength2, short? minimumLength2, short? precision2) = AccountViewDataTypes.GetDataTypeProperties(owner, executionOptions, FIELD_TYPE, minimumLength, precision);

    // The returned triple replaces all three values, so the sizes printed below come only from
    // GetDataTypeProperties.
    maximumLength = maximumLength2;
    minimumLength = minimumLength2;
    precision = precision2;

    result.Append(DBF_NAME);
    result.Append(".");
    result.Append(FIELD_NAME);
    result.Append(" (");

    result.Append(dateType);

    if (maximumLength.HasValue)
    {
      result.Append("(");

      result.Append(maximumLength);

      result.Append(")");
    }

    // Precision is written only inside the minimum-length parentheses, so a precision with no
    // minimum length is dropped. For example, minimum 10 and precision 2 give "(10, 2)".
    if (minimumLength.HasValue)
    {
      result.Append("(");
      result.Append(minimumLength);

      if (precision.HasValue)
      {
        result.Append(", ");
        result.Append(precision);
      }

      result.Append(")");
    }

    // FLD_OPT is nullable, and when it is null neither "optional" nor "required" is written.
    if (FLD_OPT == true)
    {
      result.Append(", optional");
    }
    else if (FLD_OPT == false)
    {
      result.Append(", required");
    }

    if (!FLD_ACTIVE)
    {
      result.Append(", inactive");
    }

    if (FLD_VIRT)
    {
      result.Append(", virtual");
    }

    result.Append(")");

    return result.ToString();
  }
}
