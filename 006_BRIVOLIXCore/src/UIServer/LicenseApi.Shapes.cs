using System;
using System.Diagnostics;
using System.Text;
using System.Threading.Tasks;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;

/// <summary>
/// The activation answer's result: the licence key blob, base64.
/// </summary>
[Serializable]
[CompilationMapping(SourceConstructFlags.RecordType)]
public sealed class pd<a>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal readonly a _license_key_blob;

    public pd(a license_key_blob)
    {
        this._license_key_blob = license_key_blob;
    }

    [CompilationMapping(SourceConstructFlags.Field, 0)]
    public a license_key_blob
    {
        [DebuggerNonUserCode]
        get { return _license_key_blob; }
    }
}

/// <summary>
/// The credentials a sign-in posts to the accounts service.
/// </summary>
[Serializable]
[CompilationMapping(SourceConstructFlags.RecordType)]
public sealed class pe<a, b>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal readonly a _Email;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal readonly b _Password;

    public pe(a Email, b Password)
    {
        this._Email = Email;
        this._Password = Password;
    }

    [CompilationMapping(SourceConstructFlags.Field, 0)]
    public a Email
    {
        [DebuggerNonUserCode]
        get { return _Email; }
    }

    [CompilationMapping(SourceConstructFlags.Field, 1)]
    public b Password
    {
        [DebuggerNonUserCode]
        get { return _Password; }
    }
}

/// <summary>
/// The account_info answer's result.
/// </summary>
[Serializable]
[CompilationMapping(SourceConstructFlags.RecordType)]
public sealed class pg<a>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal readonly a _account_info;

    public pg(a account_info)
    {
        this._account_info = account_info;
    }

    [CompilationMapping(SourceConstructFlags.Field, 0)]
    public a account_info
    {
        [DebuggerNonUserCode]
        get { return _account_info; }
    }
}

/// <summary>
/// The signed-in account as the accounts service describes it.
/// </summary>
[Serializable]
[CompilationMapping(SourceConstructFlags.RecordType)]
public sealed class pb<a, b>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal readonly a _email;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal readonly b _name;

    public pb(a email, b name)
    {
        this._email = email;
        this._name = name;
    }

    [CompilationMapping(SourceConstructFlags.Field, 0)]
    public a email
    {
        [DebuggerNonUserCode]
        get { return _email; }
    }

    [CompilationMapping(SourceConstructFlags.Field, 1)]
    public b name
    {
        [DebuggerNonUserCode]
        get { return _name; }
    }
}

/// <summary>
/// Binds the result of a task into an async workflow.
/// </summary>
internal static class YoLo
{
    internal static FSharpAsync<b> __n04b475371fcabd8c7d87987a<a, b>(FSharpAsyncBuilder builder, Task<a> task, FSharpFunc<a, FSharpAsync<b>> binder)
    {
        return builder.Bind(FSharpAsync.AwaitTask(task), binder);
    }

    internal static FSharpAsync<b> __n04b475371fcabd8c7d87987a<b>(FSharpAsyncBuilder builder, Task task, FSharpFunc<Unit, FSharpAsync<b>> binder)
    {
        return builder.Bind(FSharpAsync.AwaitTask(task), binder);
    }
}

namespace BRIVOLIX.Core.UIServer
{
    /// <summary>
    /// Saved credentials as read back from the credentials file: the e-mail, then the password.
    /// </summary>
    [Serializable]
    public sealed class Pair<a, b>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly a _Item1;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        internal readonly b _Item2;

        public Pair(a Item1, b Item2)
        {
            this._Item1 = Item1;
            this._Item2 = Item2;
        }

        public a Item1
        {
            [DebuggerNonUserCode]
            get { return _Item1; }
        }

        public b Item2
        {
            [DebuggerNonUserCode]
            get { return _Item2; }
        }
    }

    /// <summary>
    /// The licence API module's values.
    /// </summary>
    internal static class LicenseApiStartup
    {
        /// <summary>
        /// The encoding of the credentials file.
        /// </summary>
        internal static readonly Encoding fileEncoding = Encoding.UTF8;
    }
}
