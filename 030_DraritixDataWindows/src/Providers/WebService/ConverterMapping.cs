/*
 * Pairs a JSON read delegate with a JSON write delegate. Both receive the current GlobalState and
 * ExecutionOptions along with the reader or writer.
 */
using System;

using Newtonsoft.Json;

using Draritix.Basics;

namespace Draritix.Data.Windows.Providers.WebService
{
    public class ConverterMapping
    {
        /// <summary>
        /// Neither delegate is checked for null, and both stay replaceable through their public
        /// setters.
        /// </summary>
        public ConverterMapping(Func<GlobalState, ExecutionOptions, JsonReader, object> read,
                                Action<GlobalState, ExecutionOptions, JsonWriter, object> write)
        {
            Read  = read;
            Write = write;
        }

        public Func<GlobalState, ExecutionOptions, JsonReader, object> Read { get; set; }

        public Action<GlobalState, ExecutionOptions, JsonWriter, object> Write { get; set; }
    }
}
