/*
 * Builds fixed result sets as lazily produced streams of TDS tokens. Each stream is a
 * column-metadata token followed by row tokens created against that metadata. Generate emits one
 * row covering many SQL Server column types and precisions, GenerateWhoAmI returns the user name
 * from the server context, and GenerateSelectBooleanLiteral returns a single true bit. All three
 * follow the same pattern: describe the columns with TdsDataModel factory calls that take the
 * global state and execution options, yield that description, then yield rows whose value arrays
 * match the declared columns position by position. Nothing is built until the caller enumerates,
 * and no state is kept between calls.
 */
using System.Runtime;

using Draritix.Basics;

using Microsoft.Data.Tools.TdsLib;
using Microsoft.Data.Tools.TdsLib.Tokens;
using Microsoft.Data.Tools.TdsLib.Tokens.ColMetadata;
using Microsoft.Data.Tools.TdsLib.Tokens.Row;

namespace Draritix.UniversalSQL.Server.Integration;

/// <summary>
/// Data generator to test tooling.
/// </summary>
internal static partial class SqlServerPreprocessor
{
  /// <summary>
  /// Generates test output.
  /// </summary>
  public static async IAsyncEnumerable<Token> Generate(GlobalState owner, ExecutionOptions executionOptions)
  {
    // The column list fixes the shape of every row below: the object array in the row token holds
    // one value per entry here, in the same order, 26 in all. Numeric arguments after the name are
    // per-type settings. These are the nvarchar length (2000 for c4, 2 for c25; c5 uses the
    // overload without a length), a fractional-second scale of 3, 5 or 7 for the time, datetime2
    // and datetimeoffset columns, and precision with scale for the decimals, such as 8 and 3 for
    // c22. Every column is declared not nullable, and every value supplied below is non-null.
    var colMetadataToken =
    new ColMetadataToken( cekTable: null,
      dataColumns:
      [
        TdsDataModel.NewInt1Column(owner, executionOptions, "c0", false),
        TdsDataModel.NewInt2Column(owner, executionOptions, "c1", false),
        TdsDataModel.NewInt4Column(owner, executionOptions, "c2", false),
        TdsDataModel.NewInt8Column(owner, executionOptions, "c3", false),

        // Text.
        TdsDataModel.NewNVarCharColumn(owner, executionOptions, "c4", 2000, isNullable: false),
        TdsDataModel.NewNVarCharColumn(owner, executionOptions, "c5", isNullable: false),

        TdsDataModel.NewBitColumn(owner, executionOptions, "c6", false),
        TdsDataModel.NewGuidColumn(owner, executionOptions, "c7", false),

        TdsDataModel.NewMoney4Column(owner, executionOptions, "c8", false),

        TdsDataModel.NewDateNColumn(owner, executionOptions, "c10", false),
        TdsDataModel.NewSmallDateTimeColumn(owner, executionOptions, "c11", false),
        TdsDataModel.NewDateTimeColumn(owner, executionOptions, "c12", false),

        TdsDataModel.NewTimeColumn(owner, executionOptions, "c13", 3, false),
        TdsDataModel.NewTimeColumn(owner, executionOptions, "c14", 5, false),
        TdsDataModel.NewTimeColumn(owner, executionOptions, "c15", 7, false),

        TdsDataModel.NewDateTime2Column(owner, executionOptions, "c16", 3, false),
        TdsDataModel.NewDateTime2Column(owner, executionOptions, "c17", 5, false),
        TdsDataModel.NewDateTime2Column(owner, executionOptions, "c18", 7, false),

        TdsDataModel.NewDateTimeOffsetColumn(owner, executionOptions, "c19", 3, false),
        TdsDataModel.NewDateTimeOffsetColumn(owner, executionOptions, "c20", 5, false),
        TdsDataModel.NewDateTimeOffsetColumn(owner, executionOptions, "c21", 7, false),

        TdsDataModel.NewDecimalColumn(owner, executionOptions, "c22", 8, 3, false),
        TdsDataModel.NewDecimalColumn(owner, executionOptions, "c23", 18, 0, false),
        TdsDataModel.NewDecimalColumn(owner, executionOptions, "c24", 18, 3, false),
        TdsDataModel.NewNVarCharColumn(owner, executionOptions, "c25", 2, isNullable: false),
        TdsDataModel.NewNTextColumn(owner, executionOptions, "c26", isNullable: false)
      ]
    );

    // Metadata goes out first because the rows that follow are encoded against it; in a TDS
    // stream, column metadata precedes the row tokens it describes.
    yield return colMetadataToken;

    // The bound of 1 makes the body run once, giving a single row. Raising it repeats the same
    // values, except that DateTime.Today and DateTime.UtcNow are read again on each pass, so the
    // date and time columns can differ between rows.
    for (var i = 0; i < 1; i++)
    {
      // Values follow column order: c0 through c3 get the int literals 0 to 3, c4 a short string,
      // c5 one long passage written twice in succession, then a bit, a guid and a money value. The
      // time values work out as 3600 seconds giving 01:00:00, plus 12:34:56.789 and 23:59:59.999
      // built from hours, minutes, seconds and milliseconds. The three datetimeoffset values share
      // one local time with offsets of 180, -120 and 840 minutes, that is +03:00, -02:00 and
      // +14:00; the last is the largest offset DateTimeOffset accepts. The decimal literals carry
      // their own digit counts, e.g. 12.34567 against a declared scale of 3.
      var rowToken =
      new RowToken(owner, executionOptions,
        colMetadataToken,
        new object[]
        {
          0,
          1,
          2,
          3,
          "4 this is a text",
          "5 Lorem ipsum dolor sit amet, consectetur adipiscing elit. Pellentesque non tortor diam. Quisque pharetra, ante sit amet dictum vulputate, tortor lacus vulputate tellus, ut suscipit sem tortor vel ex. Duis sagittis, quam et euismod tempor, nisl mauris faucibus diam, vitae posuere lorem turpis vitae neque. Cras finibus felis vel interdum feugiat. Suspendisse tincidunt ultrices urna id iaculis. Etiam mollis rutrum blandit. Vestibulum id pellentesque dolor, vitae rhoncus enim. Cras in vestibulum velit. Vestibulum ante ipsum primis in faucibus orci luctus et ultrices posuere cubilia curae; Pellentesque a nisi leo. Morbi cursus efficitur dui vel consectetur. Curabitur aliquam ullamcorper turpis, a varius elit cursus sed. Sed lacinia enim maximus justo rhoncus, vitae suscipit ligula blandit. Suspendisse efficitur cursus feugiat. Duis ornare erat nisl, nec luctus enim faucibus eu. Pellentesque habitant morbi tristique senectus et netus et malesuada fames ac turpis egestas. Curabitur tempus gravida est, vitae interdum nibh aliquam ac. Curabitur quis purus gravida, eleifend ex ut, viverra sem. Quisque ut mi pulvinar, accumsan metus condimentum, pretium odio. Mauris mattis pulvinar libero, nec efficitur libero laoreet nec. Aenean vel magna congue, pulvinar metus ac, molestie leo. Donec consectetur nibh mi, ac aliquet elit mollis quis. Fusce id ex non urna semper feugiat. Aenean eget odio urna. Integer nec purus orci. Integer interdum odio eu facilisis semper. Sed pretium viverra lobortis. Donec auctor elit vitae nulla imperdiet iaculis. Ut eget ligula id est imperdiet euismod posuere a urna. Ut et arcu nunc. Nulla lobortis nulla eu ex laoreet dapibus. Vestibulum et lorem turpis. Integer pulvinar vestibulum lorem sit amet placerat. Donec quis gravida enim. Vestibulum vulputate eget ligula id congue. Duis posuere massa ante, id luctus ipsum placerat nec. Quisque convallis varius mollis. Suspendisse potenti. Aliquam diam augue, ullamcorper a cursus non, vestibulum quis elit. Aliquam est nisl, mattis sit amet placerat tincidunt, facilisis ac elit. In ac iaculis mauris. Orci varius natoque penatibus et magnis dis parturient montes, nascetur ridiculus mus. Praesent quis neque est. Nullam eget justo a libero malesuada luctus quis vitae neque. Vestibulum imperdiet, odio et suscipit rhoncus, tellus lorem euismod erat, vitae volutpat velit tortor et eros. Vivamus condimentum auctor viverra. Aliquam placerat libero quis nunc aliquam, at ultricies turpis malesuada. In ultrices lectus eget diam interdum, eu suscipit enim facilisis. Donec aliquam erat metus, non tempor enim scelerisque et. Nullam justo neque, pharetra laoreet dui at, fermentum ornare purus. Phasellus lacinia nulla et ipsum cursus, et sodales elit aliquam. Nullam finibus tincidunt magna nec blandit. Fusce varius erat lorem, id vehicula arcu mollis in. Sed placerat ante id nibh lobortis tempor. Duis pulvinar in quam eu porttitor. Nulla sit amet consectetur arcu. Suspendisse id eros quis erat facilisis euismod. Sed rhoncus dolor in eleifend imperdiet. Nulla sollicitudin varius lacus a sagittis. Vestibulum gravida ultrices urna. Nam consequat, velit id faucibus porta, metus metus bibendum tortor, non volutpat ipsum tellus nec dui. Donec pellentesque diam sed elit laoreet dignissim. Maecenas tortor eros, mollis in facilisis sed, suscipit nec ex. Nullam fermentum, lectus ornare ullamcorper interdum, nulla mi sodales tellus, in semper elit metus eget felis. Donec eu purus a tortor facilisis placerat non ac sapien. Fusce vel accumsan nibh, in euismod magna. Nulla id nibh in massa convallis fringilla nec non massa. Vestibulum ante ipsum primis in faucibus orci luctus et ultrices posuere cubilia curae; Praesent tincidunt mauris in dui pretium auctor. Fusce dapibus blandit diam ut mattis. Quisque vel mauris arcu. Duis nec orci ac elit tristique consectetur. Morbi sodales ut augue ac ultrices. Proin tristique vehicula odio. Suspendisse ipsum sem, luctus in semper at, congue. Orci varius tellus.5 Lorem ipsum dolor sit amet, consectetur adipiscing elit. Pellentesque non tortor diam. Quisque pharetra, ante sit amet dictum vulputate, tortor lacus vulputate tellus, ut suscipit sem tortor vel ex. Duis sagittis, quam et euismod tempor, nisl mauris faucibus diam, vitae posuere lorem turpis vitae neque. Cras finibus felis vel interdum feugiat. Suspendisse tincidunt ultrices urna id iaculis. Etiam mollis rutrum blandit. Vestibulum id pellentesque dolor, vitae rhoncus enim. Cras in vestibulum velit. Vestibulum ante ipsum primis in faucibus orci luctus et ultrices posuere cubilia curae; Pellentesque a nisi leo. Morbi cursus efficitur dui vel consectetur. Curabitur aliquam ullamcorper turpis, a varius elit cursus sed. Sed lacinia enim maximus justo rhoncus, vitae suscipit ligula blandit. Suspendisse efficitur cursus feugiat. Duis ornare erat nisl, nec luctus enim faucibus eu. Pellentesque habitant morbi tristique senectus et netus et malesuada fames ac turpis egestas. Curabitur tempus gravida est, vitae interdum nibh aliquam ac. Curabitur quis purus gravida, eleifend ex ut, viverra sem. Quisque ut mi pulvinar, accumsan metus condimentum, pretium odio. Mauris mattis pulvinar libero, nec efficitur libero laoreet nec. Aenean vel magna congue, pulvinar metus ac, molestie leo. Donec consectetur nibh mi, ac aliquet elit mollis quis. Fusce id ex non urna semper feugiat. Aenean eget odio urna. Integer nec purus orci. Integer interdum odio eu facilisis semper. Sed pretium viverra lobortis. Donec auctor elit vitae nulla imperdiet iaculis. Ut eget ligula id est imperdiet euismod posuere a urna. Ut et arcu nunc. Nulla lobortis nulla eu ex laoreet dapibus. Vestibulum et lorem turpis. Integer pulvinar vestibulum lorem sit amet placerat. Donec quis gravida enim. Vestibulum vulputate eget ligula id congue. Duis posuere massa ante, id luctus ipsum placerat nec. Quisque convallis varius mollis. Suspendisse potenti. Aliquam diam augue, ullamcorper a cursus non, vestibulum quis elit. Aliquam est nisl, mattis sit amet placerat tincidunt, facilisis ac elit. In ac iaculis mauris. Orci varius natoque penatibus et magnis dis parturient montes, nascetur ridiculus mus. Praesent quis neque est. Nullam eget justo a libero malesuada luctus quis vitae neque. Vestibulum imperdiet, odio et suscipit rhoncus, tellus lorem euismod erat, vitae volutpat velit tortor et eros. Vivamus condimentum auctor viverra. Aliquam placerat libero quis nunc aliquam, at ultricies turpis malesuada. In ultrices lectus eget diam interdum, eu suscipit enim facilisis. Donec aliquam erat metus, non tempor enim scelerisque et. Nullam justo neque, pharetra laoreet dui at, fermentum ornare purus. Phasellus lacinia nulla et ipsum cursus, et sodales elit aliquam. Nullam finibus tincidunt magna nec blandit. Fusce varius erat lorem, id vehicula arcu mollis in. Sed placerat ante id nibh lobortis tempor. Duis pulvinar in quam eu porttitor. Nulla sit amet consectetur arcu. Suspendisse id eros quis erat facilisis euismod. Sed rhoncus dolor in eleifend imperdiet. Nulla sollicitudin varius lacus a sagittis. Vestibulum gravida ultrices urna. Nam consequat, velit id faucibus porta, metus metus bibendum tortor, non volutpat ipsum tellus nec dui. Donec pellentesque diam sed elit laoreet dignissim. Maecenas tortor eros, mollis in facilisis sed, suscipit nec ex. Nullam fermentum, lectus ornare ullamcorper interdum, nulla mi sodales tellus, in semper elit metus eget felis. Donec eu purus a tortor facilisis placerat non ac sapien. Fusce vel accumsan nibh, in euismod magna. Nulla id nibh in massa convallis fringilla nec non massa. Vestibulum ante ipsum primis in faucibus orci luctus et ultrices posuere cubilia curae; Praesent tincidunt mauris in dui pretium auctor. Fusce dapibus blandit diam ut mattis. Quisque vel mauris arcu. Duis nec orci ac elit tristique consectetur. Morbi sodales ut augue ac ultrices. Proin tristique vehicula odio. Suspendisse ipsum sem, luctus in semper at, congue. Orci varius tellus.",

          true,
          Guid.Parse("722aac9d-de92-4be1-aa58-58550ca6922f"),

          12.345m,

          DateTime.Today,
          DateTime.UtcNow,
          DateTime.UtcNow,

          TimeSpan.FromSeconds(3600),
          new TimeSpan(0, 12, 34, 56, 789),
          new TimeSpan(0, 23, 59, 59, 999),

          DateTime.UtcNow,
          DateTime.UtcNow,
          DateTime.UtcNow,

          new DateTimeOffset(2025, 2, 3, 11, 57, 39, TimeSpan.FromMinutes(180)),
          new DateTimeOffset(2025, 2, 3, 11, 57, 39, TimeSpan.FromMinutes(-120)),
          new DateTimeOffset(2025, 2, 3, 11, 57, 39, TimeSpan.FromMinutes(840)),

          12.34567m,
          5438743598543879.39832939m,
          -1215762.34567m,
          "$",
          "this is a ntext"
        }
      );
        
        // Each row is handed to the consumer as soon as it is built, so a caller that stops
        // enumerating after the metadata never causes the row values to be constructed.
        yield return rowToken;
    }
  }
  
  /// <summary>
  /// Generates whoami response.
  /// </summary>
  public static async IAsyncEnumerable<Token> GenerateWhoAmI(GlobalState owner, ExecutionOptions executionOptions, TdsServerContext tdsServerContext)
  {
    // A single nvarchar column of length 40 carries the answer; the empty string passed as the
    // name gives the result set one unnamed, non-nullable column.
    var colMetadataToken =
    new ColMetadataToken( cekTable: null,
      dataColumns:
      [
        TdsDataModel.NewNVarCharColumn(owner, executionOptions, "", 40, isNullable: false)
      ]
    );
    
    // Same ordering rule as in Generate: metadata first, then the one row built against it.
    yield return colMetadataToken;

    // The only value is the user name held by the server context passed in. Because this row is
    // built after the metadata has been yielded, UserName is read only when the caller asks for
    // the second token.
    var rowToken =
    new RowToken( owner, executionOptions,
      colMetadataToken,
      [
        tdsServerContext.UserName
      ]
    );
        
    // Yielding this row ends the stream, so exactly two tokens are produced: metadata and one row.
    yield return rowToken;
  }

  /// <summary>
  /// Generates SELECT n response.
  /// </summary>
  public static async IAsyncEnumerable<Token> GenerateSelectBooleanLiteral(GlobalState owner, ExecutionOptions executionOptions)
  {
    // One unnamed, non-nullable bit column is the whole schema, so the row below holds exactly one
    // value.
    var colMetadataToken =
    new ColMetadataToken( cekTable: null,
      dataColumns:
      [
        TdsDataModel.NewBitColumn(owner, executionOptions, "", false)
      ]
    );

    // As in the other generators, the metadata is yielded before any row.
    yield return colMetadataToken;

    // The value true is fixed and does not depend on any input; here owner and executionOptions
    // only feed the token constructors.
    var rowToken =
    new RowToken( owner, executionOptions,
      colMetadataToken,
      [
        true
      ]
    );

    // After this row the enumeration completes, so callers receive two tokens in total.
    yield return rowToken;
  }

}
