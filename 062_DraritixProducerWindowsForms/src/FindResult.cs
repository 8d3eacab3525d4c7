/*
 * Models one search hit that can be shown, opened and kept in a disk cache. The main constructor
 * copies the caller's values and normalises the image: if no image is given it loads one from
 * ImageUrl, and if the image is larger than 32x32 it logs a warning and shrinks it. The rest of
 * the class is derived state. Id, Text, ToolTipText, IntensityOfOpening and EstimateSizeBytes are
 * computed on each read and left out of the JSON. RegisterOpen updates the open counters and
 * timestamps that IntensityOfOpening reads.
 */
using System;
using System.Drawing;
using System.Text;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;
using JsonIgnore=Newtonsoft.Json.JsonIgnoreAttribute;
using JsonProperty=Newtonsoft.Json.JsonPropertyAttribute;
using JsonPropertyName=System.Text.Json.Serialization.JsonPropertyNameAttribute;

namespace Draritix.Producer.Windows.Forms
{
  /// <summary>
  /// One match of a find (search) action in Draritix Producer: the business
  /// object it points at, how to reach it and open it, its weight and its
  /// open-history, cached to disk between sessions. Property and type names
  /// are kept as-is in the JSON (including their mixed casing) so cached
  /// files keep the shape they were written with.
  /// </summary>
  [JsonDocumentation( "One match of a find (search) action in Draritix " +
                      "Producer: the business object it points at, how to reach " +
                      "it and open it, its weight and its open-history, cached " +
                      "to disk between sessions.",
                      Title = "Find Result" )]
  public class FindResult
  {
    /// <summary>
    /// Kept only so that EstimateSizeBytes can pass the same global state and execution options to
    /// every SizeUtility call.
    /// </summary>
    private readonly GlobalState           _gs;
    private readonly ExecutionOptions      _eo;

    private string _dataContainerId;

    /// <summary>
    /// Target size for shrinking oversized images; the constructor's oversize check compares
    /// against a literal 32, so the two must be changed together.
    /// </summary>
    public static readonly Size FindResultImageSize = new Size( 32, 32 );

    /// <summary>
    /// Builds an empty instance whose context comes from GlobalState.ForAuto and
    /// ProducerExecutionOptions called with a null second argument; every property keeps its
    /// default.
    /// </summary>
    public FindResult()
    {
      _gs = GlobalState.ForAuto();
      _eo = ProducerExecutionOptions.GetExecutionOptions( _gs , null);
    }

    /// <summary>
    /// Stores every value as given except the image, which may be loaded or shrunk first;
    /// executionOptions is used as passed, with no fallback like the one owner gets.
    /// </summary>
    public FindResult(
      GlobalState       owner,
      ExecutionOptions  executionOptions,
      string            applicationPrefix,
      string            referenceTableShortKey,
      object            referenceKey,
      string            referenceNaturalKey,
      string            label,
      string            explanation,
      decimal?          weight,
      string            imageUrl,
      Image             image,
      bool?             active,
      string            singleClickUrl,
      int               numberOfOpens,
      string            dataContainerId,
      DateTime?         firstOpenedUtc,
      DateTime?         lastOpenedUtc,
      string            functionCode,
      string            moduleLanguageCode
    )
    {
      // Reassigned before use, so the image loading, tracing and resizing calls below all receive
      // a non-null owner.
      owner ??= GlobalState.ForAuto();

      _gs = owner;
      _eo = executionOptions;

      ApplicationPrefix     = applicationPrefix;
      ReferenceTableShortKey= referenceTableShortKey;
      ReferenceKey          = referenceKey;

      ReferenceNaturalKey   = referenceNaturalKey;
      Label                 = label;
      ImageUrl              = imageUrl;

      // A URL is only fetched when no image was passed in; a supplied image wins even if ImageUrl
      // is also set.
      if ( image == null && !string.IsNullOrEmpty( ImageUrl ) )
      {
        image = ImageUtility.GetImageFromUrl( owner
                                            , executionOptions
                                            , DataContext.Current
                                            , ImageUrl
                                            );
      }

      if ( image != null )
      {
        // Either side over 32 triggers the resize: 48x16 is warned about and shrunk, while 32x32
        // or 20x30 is kept unchanged.
        if ( image.Width > 32 || image.Height > 32 )
        {
          DraritixTrace.WriteLine( owner
                                  , executionOptions
                                  , string.Format( "Warning, the image for '{0}.{1}.{2}' is larger than 32x32 ({3}x{4}). Cache might become too large."
                                                 , applicationPrefix
                                                 , referenceTableShortKey
                                                 , referenceNaturalKey
                                                 , image.Width
                                                 , image.Height
                                                 )
                                  , "itgenfrt016"
                                  , null
                                  , null
                                  , null
                                  , null
                                  , LoggingLevel.Warning
                                  );

          // Runs after the warning, so the log shows the original size; the last argument is a key
          // built as "find-" plus prefix, table short key and reference key, e.g.
          // "find-abc.acc.42".
          image = ImageUtility.GetResizedImage( owner
                                              , executionOptions
                                              , DataContext.Current.GetConnectionManager( owner, executionOptions )
                                              , image
                                              , FindResultImageSize
                                              , true
                                              , true
                                              , true
                                              , true
                                              , $"find-{applicationPrefix}.{referenceTableShortKey}.{referenceKey}"
                                              );
        }
      }

      Image                 = image;

      // Not stored with string interning as often unique.
      Explanation           = explanation;

      Weight                = weight;
      Active                = active;

      SingleClickUrl        = singleClickUrl;
      NumberOfOpens         = numberOfOpens;

      DataContainerId       = dataContainerId;
      FirstOpenedUtc        = firstOpenedUtc;
      LastOpenedUtc         = lastOpenedUtc;

      FunctionCode          = functionCode;
      ModuleLanguageCode    = moduleLanguageCode;
    }

    [JsonDocumentation( "Prefix of the application that owns the business " +
                        "object found." )]
    [JsonProperty     ( "ApplicationPrefix" )]
    [JsonPropertyName ( "ApplicationPrefix" )]
    public string ApplicationPrefix { get; private set; }

    [JsonDocumentation( "Address to open when the find result is opened with a " +
                        "single mouse click.",
                        Format = "uri" )]
    [JsonProperty     ( "SingleClickUrl" )]
    [JsonPropertyName ( "SingleClickUrl" )]
    public string SingleClickUrl { get; private set; }

    [JsonDocumentation( "Short code of the reference table of the business " +
                        "object found, typically three characters, lower case.",
                        Example = "acc" )]
    [JsonProperty     ( "ReferenceTableShortKey" )]
    [JsonPropertyName ( "ReferenceTableShortKey" )]
    public string ReferenceTableShortKey { get; private set; }

    [JsonDocumentation( "Primary key of the business object found, typically " +
                        "its natural key value." )]
    [JsonProperty     ( "ReferenceKey" )]
    [JsonPropertyName ( "ReferenceKey" )]
    public object ReferenceKey { get; private set; }

    /// <summary>
    /// The four parts are joined with dashes, e.g. prefix "abc", table "acc", key 42 and container
    /// "dc1" give "abc-acc-42-dc1"; two results for the same object in different data containers
    /// therefore get different Ids.
    /// </summary>
    [JsonDocumentation( "Not part of the JSON contract; kept for the " +
                        "application's own use as a unique identification " +
                        "composed from the application prefix, reference table, " +
                        "reference key and data container." )]
    [JsonIgnore       ]
    [System.Text.Json.Serialization.JsonIgnore]
    public string Id => Draritix.Basics.StringifyFormat.FormatSafe( "{0}-{1}-{2}-{3}", ApplicationPrefix, ReferenceTableShortKey, ReferenceKey?.ToString(), DataContainerId );

    [JsonDocumentation( "Not part of the JSON contract; kept for the " +
                        "application's own use as the text shown for this find " +
                        "result, falling back to the reference natural key when " +
                        "there is no label." )]
    [JsonIgnore       ]
    [System.Text.Json.Serialization.JsonIgnore]
    public string Text => string.IsNullOrEmpty( Label ) ? ReferenceNaturalKey : Label;

    /// <summary>
    /// A plain sum of per-field estimates; a stored property added later is not counted until it is
    /// added to this sum, while the derived properties are deliberately absent.
    /// </summary>
    [JsonDocumentation( "Not part of the JSON contract; kept for the " +
                        "application's own use to estimate the memory cost of " +
                        "the cached find result." )]
    [JsonIgnore       ]
    [System.Text.Json.Serialization.JsonIgnore]
    public long EstimateSizeBytes
      =>    SizeUtility.GetEstimateSizeBytes( _gs, _eo, ApplicationPrefix        )
          + SizeUtility.GetEstimateSizeBytes( _gs, _eo, ReferenceTableShortKey )
          + SizeUtility.GetEstimateSizeBytes( _gs, _eo, ReferenceKey           )
          + SizeUtility.GetEstimateSizeBytes( _gs, _eo, ReferenceNaturalKey    )
          + SizeUtility.GetEstimateSizeBytes( _gs, _eo, Label                  )
          + SizeUtility.GetEstimateSizeBytes( _gs, _eo, ImageUrl               )
          + SizeUtility.GetEstimateSizeBytes( _gs, _eo, Explanation            )
          + SizeUtility.GetEstimateSizeBytes( _gs, _eo, Weight                 )
          + SizeUtility.GetEstimateSizeBytes( _gs, _eo, Active                 )
          + SizeUtility.GetEstimateSizeBytes( _gs, _eo, SingleClickUrl         )
          + SizeUtility.GetEstimateSizeBytes( _gs, _eo, NumberOfOpens          )
          + SizeUtility.GetEstimateSizeBytes( _gs, _eo, DataContainerId        )
          + SizeUtility.GetEstimateSizeBytes( _gs, _eo, FirstOpenedUtc         )
          + SizeUtility.GetEstimateSizeBytes( _gs, _eo, LastOpenedUtc          )
          + SizeUtility.GetEstimateSizeBytes( _gs, _eo, FunctionCode           )
          + SizeUtility.GetEstimateSizeBytes( _gs, _eo, ModuleLanguageCode     )
          + SizeUtility.GetEstimateSizeBytes( _gs, _eo, Image                  );

    [JsonDocumentation( "Not part of the JSON contract; kept for the " +
                        "application's own use as the tool tip text shown for " +
                        "this find result, composed from its score and " +
                        "explanation." )]
    [JsonIgnore       ]
    [System.Text.Json.Serialization.JsonIgnore]
    public string ToolTipText
    {
      get
      {
        // The 64 is only an initial capacity; the builder grows if the explanation is longer.
        var result = new StringBuilder( 64 );

        // A null Weight drops the score line entirely, so a result with only an explanation starts
        // directly with the explanation line.
        if ( Weight.HasValue )
        {
          result.AppendFormat( "{0}{1} {2}", DataContext.Current.Translations.fenladex_score, DataContext.Current.Translations.fenladex_colon_as_separator, Weight );
        }

        if ( !string.IsNullOrEmpty( Explanation ) )
        {
          // The line break is only written when a score line precedes it, so the tip never starts
          // with an empty line.
          if ( result.Length != 0 )
          {
            result.AppendLine();
          }

          result.AppendFormat( "{0}{1} {2}", DataContext.Current.Translations.fenladex_explanation, DataContext.Current.Translations.fenladex_colon_as_separator, Explanation );
        }

        return result.ToString();
      }
    }

    [JsonDocumentation( "Not part of the JSON contract; kept for the " +
                        "application's own use to rank find results by how " +
                        "often and how recently they are opened." )]
    [JsonIgnore       ]
    [System.Text.Json.Serialization.JsonIgnore]
    public double IntensityOfOpening
    {
      get
      {
        var now                = DateTime.UtcNow;
        // Age is counted from the first open, not from creation; while FirstOpenedUtc is null the
        // fallback to now makes the age exactly zero.
        var ageInDays          = ( now - ( FirstOpenedUtc ?? now ) ).TotalDays;

        // Opens per day, scaled by 1000: 5 opens over 10 days gives 5000 / 10 = 500.
        var nrPerDay           = ( 1000 * NumberOfOpens ) / ageInDays;
        // A flat bonus for results first opened less than a day ago. For example, 2 opens over 0.5
        // days give 4000 plus 1000, which is 5000; that ranks far above the 10-day example.
        var recency            = ageInDays < 1d ? 1000 : 0;

        return   nrPerDay
               + recency;
      }
    }

    [JsonDocumentation( "Natural key of the business object found." )]
    [JsonProperty     ( "ReferenceNaturalKey" )]
    [JsonPropertyName ( "ReferenceNaturalKey" )]
    public string ReferenceNaturalKey { get; set; }

    [JsonDocumentation( "Label shown for the find result, typically the natural key plus some context." )]
    [JsonProperty     ( "Label" )]
    [JsonPropertyName ( "Label" )]
    public string Label { get; set; }

    [JsonDocumentation( "Address of the image shown for the find result. Absent means the icon is taken from `Image` instead.",
                        Format = "uri"
                      )]
    [JsonProperty     ( "ImageUrl" )]
    [JsonPropertyName ( "ImageUrl" )]
    public string ImageUrl { get; private set; }

    [JsonDocumentation( "Image shown for the find result, resized to at most 32x32 pixels when larger." )]
    [JsonProperty     ( "Image" )]
    [JsonPropertyName ( "Image" )]
    public Image Image { get; private set; }

    [JsonDocumentation( "Number of times the find result was opened." )]
    [JsonProperty     ( "NumberOfOpens" )]
    [JsonPropertyName ( "NumberOfOpens" )]
    public int NumberOfOpens { get; set; }

    [JsonDocumentation( "Date and time the find result was first opened, respective to UTC. Absent when it has never been opened.",
                        Example = "2022-11-21T15:32:47Z"
                      )]
    [JsonProperty     ( "FirstOpenedUtc" )]
    [JsonPropertyName ( "FirstOpenedUtc" )]
    public DateTime? FirstOpenedUtc { get; private set; }

    [JsonDocumentation( "Date and time the find result was last opened, respective to UTC. Absent when it has never been opened.",
                        Example = "2022-11-21T15:32:47Z"
                      )]
    [JsonProperty     ( "LastOpenedUtc" )]
    [JsonPropertyName ( "LastOpenedUtc" )]
    public DateTime? LastOpenedUtc { get; private set; }

    [JsonDocumentation( "Explanation of why the business object matched, shown in the tool tip." )]
    [JsonProperty     ( "Explanation" )]
    [JsonPropertyName ( "Explanation" )]
    public string Explanation { get; set; }

    [JsonDocumentation( "Code of the function used to open the find result." )]
    [JsonProperty     ( "FunctionCode" )]
    [JsonPropertyName ( "FunctionCode" )]
    public string FunctionCode { get; set; }

    [JsonDocumentation( "Module language code of the function used to open the find result.",
                        Example = "nl"
                      )]
    [JsonProperty     ( "ModuleLanguageCode" )]
    [JsonPropertyName ( "ModuleLanguageCode" )]
    public string ModuleLanguageCode { get; set; }

    [JsonDocumentation( "Weight expressing how strong a match the find result is; a higher weight ranks higher." )]
    [JsonProperty     ( "Weight" )]
    [JsonPropertyName ( "Weight" )]
    public decimal? Weight { get; private set; }

    [JsonDocumentation( "Whether the business object found is active, according to the specification of that specific kind of object." )]
    [JsonProperty     ( "Active" )]
    [JsonPropertyName ( "Active" )]
    public bool? Active { get; private set; }

    [JsonDocumentation( "Identifier of the data container in which the business object found was found." )]
    [JsonProperty     ( "DataContainerId" )]
    [JsonPropertyName ( "DataContainerId" )]
    public string DataContainerId
    { get => _dataContainerId;  // -- Clean up NULL's to get an as high as possible intern pool.
      private set => _dataContainerId = MemoryUtility.StringInternOptional( value );
    }

    /// <summary>
    /// Combines Id and Explanation, e.g. "abc-acc-42-dc1 - name matches".
    /// </summary>
    public override string ToString() => Draritix.Basics.StringifyFormat.FormatSafe( "{0} - {1}"
                                                                                   , Id
                                                                                   , Explanation
                                                                                   );

    /// <summary>
    /// Call once per open; the counter and LastOpenedUtc change every time, while FirstOpenedUtc is
    /// fixed by the first call and from then on anchors the age used by IntensityOfOpening.
    /// </summary>
    public void RegisterOpen()
    {
      NumberOfOpens++;

      var now = DateTime.UtcNow;

      LastOpenedUtc = now;

      // The guard keeps the original first-open moment; without it the age would reset to zero on
      // each open.
      if ( !FirstOpenedUtc.HasValue )
      {
        FirstOpenedUtc = now;
      }
    }
  }
}
