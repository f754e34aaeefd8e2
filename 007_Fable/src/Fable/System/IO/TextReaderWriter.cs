namespace Fable.System.IO {
    using Microsoft.FSharp.Core;


    [global::System.Serializable]
    [AbstractClass]
    [CompilationMapping(SourceConstructFlags.ObjectType)]
    public abstract partial class TextReader : global::System.IDisposable {

        /// <summary>
        /// <para>Reads the current character.</para>
        /// </summary>
        abstract public int Read();

        /// <summary>
        /// <para>Reads up to [[count]] characters into [[buffer]], starting at [[index]].</para>
        /// </summary>
        abstract public int Read(char[] buffer, int index, int count);

        /// <summary>
        /// <para>Looks at the next character without advancing to the next character.</para>
        /// </summary>
        abstract public int Peek();

        /// <summary>
        /// <para>Intended to be overridden to release the underlying resource (e.g. when called from Dispose method)</para>
        /// </summary>
        abstract public void Dispose(bool p0);

        public void Dispose() => Dispose(true);
    }

    [global::System.Serializable]
    [AbstractClass]
    [CompilationMapping(SourceConstructFlags.ObjectType)]
    public abstract partial class TextWriter : global::System.IDisposable {

        /// <summary>
        /// <para>Writes the given value.</para>
        /// </summary>
        abstract public void Write(string value);

        /// <summary>
        /// <para>Writes the given value.</para>
        /// </summary>
        abstract public void Write(char value);

        /// <summary>
        /// <para>Writes the given value.</para>
        /// </summary>
        abstract public void Write(int value);

        /// <summary>
        /// <para>Writes the given value.</para>
        /// </summary>
        abstract public void Write(double value);

        /// <summary>
        /// <para>Writes the given value.</para>
        /// </summary>
        abstract public void Write(decimal value);

        /// <summary>
        /// <para>Intended to be overridden to release the underlying resource (e.g. when called from Dispose method)</para>
        /// </summary>
        abstract public void Dispose(bool p0);

        public void Dispose() => Dispose(true);
    }
}
