/*
 * Read-only Newtonsoft converter that turns a JSON null, a single object or an array of objects
 * into a Supports collection of Support entries. Writing is switched off: CanWrite is false and
 * WriteJson throws. Every exception raised here shares one static owner and execution options
 * fetched through the same helper. Each failure carries its own validation code and a translated
 * message.
 */
using System;
using Draritix.Basics;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Draritix.Data.Providers.KoopNl.Json.Sru2;

namespace Discretion
{
    internal class SupportsJsonConverter : JsonConverter
    {
        private static readonly GlobalState _owner = GlobalState.ForAuto();

        private static ExecutionOptions _executionOptionsValue;

        /// <summary>
        /// Each access passes the backing field by reference to the helper, together with the
        /// property's own name.
        /// </summary>
        private static ExecutionOptions _executionOptions
        {
            get { return ExecutionOptions.GetDefaultExecutionOptionsWithoutWaiting( _owner, ref _executionOptionsValue, nameof( _executionOptions ) ); }
        }

        public override void WriteJson( JsonWriter writer, Object value, JsonSerializer serializer )
        {
            // Because CanWrite is false, Newtonsoft does not send serialization here, so this only
            // runs on a direct call.
            throw new DraritixSystemException( _owner, executionOptions: _executionOptions, validationCode: "itgenkor012", errorMessage: "WriteJson not available." );
        }

        public override Object ReadJson( JsonReader reader, Type objectType, Object existingValue, JsonSerializer serializer )
        {
            Supports support;

            // A JSON null yields a null Supports rather than an empty collection.
            if ( reader.TokenType == JsonToken.Null )
            {
                support = null;
            }
            else if ( reader.TokenType == JsonToken.StartArray )
            {
                support = new Supports();

                // Each Read advances to the next element, and the loop ends at the first token
                // that does not start an object, normally EndArray. "[]" gives an empty Supports,
                // and "[{..},{..}]" gives two entries.
                while ( reader.Read() && reader.TokenType == JsonToken.StartObject )
                {
                    // Deserialize consumes the whole object through its EndObject, so the next
                    // Read in the loop condition lands on the following element.
                    var entry = serializer.Deserialize<Support>( reader );

                    // A null result from the serializer stops reading with code itgenkor003
                    // instead of adding a null entry.
                    if ( entry == null )
                    {
                        throw new DraritixSqlException( _owner, executionOptions: _executionOptions, validationCode: "itgenkor003", errorMessage: Helpers.Translations.GetTranslationOfKey( _owner, _executionOptions, "fenladex_kor003_msg" ) );
                    }

                    support.Add( entry );
                }
            }
            else if ( reader.TokenType == JsonToken.StartObject )
            {
                // A lone object is wrapped in a one-element Supports, so callers get the same
                // collection type as for an array.
                support = new Supports();

                var entry = serializer.Deserialize<Support>( reader );

                if ( entry == null )
                {
                    throw new DraritixSqlException( _owner, executionOptions: _executionOptions, validationCode: "itgenkor004", errorMessage: Helpers.Translations.GetTranslationOfKey( _owner, _executionOptions, "fenladex_kor004_msg" ) );
                }

                support.Add( entry );
            }
            else
            {
                // Any other token, such as a string or a number, is rejected with code
                // itgenkor005.
                throw new DraritixSqlException( _owner, executionOptions: _executionOptions, validationCode: "itgenkor005", errorMessage: Helpers.Translations.GetTranslationOfKey( _owner, _executionOptions, "fenladex_kor005_msg" ) );
            }

            return support;
        }

        public override Boolean CanWrite
        {
            get { return false; }
        }

        /// <summary>
        /// Only the exact Supports type matches, so a derived type is not handled by this
        /// converter.
        /// </summary>
        public override Boolean CanConvert( Type objectType )
        {
            return objectType == typeof( Supports );
        }
    }
}
