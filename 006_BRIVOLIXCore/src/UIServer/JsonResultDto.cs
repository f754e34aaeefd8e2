/*
 * Defines the records that outside services' JSON answers are read into. There is a generic
 * envelope with a success flag, a result of any type and a list of errors, plus one record for an
 * error's type name and one for a version string. Each record stores its constructor arguments in
 * readonly fields and returns them through read-only properties, whose field indexes give the
 * record's order.
 */
using System;
using System.Diagnostics;
using System.Text.Json.Serialization;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;

namespace BRIVOLIX.Core.UIServer
{
    /// <summary>
    /// The envelope the outside services answer with: whether the call succeeded, its result, and
    /// the errors it reports.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class JsonResultDto<T>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly bool _success;

        /// <summary>
        /// Nothing ties result to success: the envelope holds whatever values it was built with for
        /// both.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly T _result;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly FSharpList<ErrorDto> _errors;

        /// <summary>
        /// The arguments are stored as given, with no check that errors is empty when success is
        /// true.
        /// </summary>
        public JsonResultDto(bool success, T result, FSharpList<ErrorDto> errors)
        {
            this._success = success;
            this._result = result;
            this._errors = errors;
        }

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public bool success
        {
            [DebuggerNonUserCode]
            get { return _success; }
        }

        [CompilationMapping(SourceConstructFlags.Field, 1)]
        public T result
        {
            [DebuggerNonUserCode]
            get { return _result; }
        }

        /// <summary>
        /// The F# list is read and written through JsonFSharpConverter instead of
        /// System.Text.Json's default collection handling.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Field, 2)]
        [JsonConverter(typeof(JsonFSharpConverter))]
        public FSharpList<ErrorDto> errors
        {
            [DebuggerNonUserCode]
            get { return _errors; }
        }
    }

    /// <summary>
    /// One error a service reports, by its type name.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class ErrorDto
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly string _type;

        public ErrorDto(string type)
        {
            this._type = type;
        }

        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public string type
        {
            [DebuggerNonUserCode]
            get { return _type; }
        }
    }

    /// <summary>
    /// The update service's answer: the latest released version.
    /// </summary>
    [Serializable]
    [CompilationMapping(SourceConstructFlags.RecordType)]
    public sealed class BRIVOLIXVersionDto
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly string _version;

        public BRIVOLIXVersionDto(string version)
        {
            this._version = version;
        }

        /// <summary>
        /// The version is kept as the raw string the service sent, and nothing here parses it.
        /// </summary>
        [CompilationMapping(SourceConstructFlags.Field, 0)]
        public string version
        {
            [DebuggerNonUserCode]
            get { return _version; }
        }
    }
}
