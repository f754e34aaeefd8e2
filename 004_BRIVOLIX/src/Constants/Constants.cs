/*
 * Orders license keys and license DTOs field by field, where the first field that differs decides
 * the result. Builds the async actions that show an error alert: one logs the title and message at
 * Critical level and then shows the alert, and the other shows the alert and then fails with the
 * same text. Also holds a default FileDialogArgs value, plus XId and Id helpers. These helpers
 * unwrap or retype a Guid identifier, or pair an int with a type's full name. The closure classes
 * carry their state in fields set by the code that builds them, and nothing in them runs until
 * Invoke is called.
 */
using System;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Control;
using Microsoft.Extensions.Logging;
using static FSharp.Logf;
using Microsoft.FSharp.Collections;
using BRIVOLIX.Core;
using BRIVOLIX.Core.Remoting;
using System.Collections;
namespace Constants {
    /// <summary>
    /// Static helpers with no instance state, apart from DefaultFileDialogArgs, which the static
    /// constructor sets, and Counter.
    /// </summary>
    static class LicenseAndDialogHelpers {
        /// <summary>
        /// Orders two keys lexicographically by XId, then CheckOutTime, then MaxTime, then Force,
        /// then User, and returns the first nonzero result. For example, keys with equal XId where
        /// this key has the earlier CheckOutTime give a negative value, and the later fields are
        /// never read. XId and MaxTime use F#'s GenericComparer, and unitVar is not read. The field
        /// order here must match CompareLicenseKeysWithComparer, or the two methods will disagree
        /// on order.
        /// </summary>
        internal static int CompareLicenseKeys(LicenseKey @this, LicenseKey obj, Microsoft.FSharp.Core.Unit unitVar) {
            int zero = 0;
            IComparer comparer = Microsoft.FSharp.Core.LanguagePrimitives.GenericComparer;
            XId<global::System.Guid, LicenseKey> get = @this.XId;
            XId<global::System.Guid, LicenseKey> value = obj.XId;
            var arg00 = get;
            var arg10 = value;
            // The XId values compare structurally through their own CompareTo, which receives the
            // comparer so any nested comparison uses it too.
            var ret = arg00.CompareTo((object)arg10, comparer);
            int num1 = ret;
            if (num1 < zero) {
                return num1;
            }
            else {
                if (num1 > zero) {
                    return num1;
                } else {
                    global::System.DateTime item = @this.CheckOutTime;
                    global::System.DateTime item1 = obj.CheckOutTime;
                    // DateTime.Compare compares ticks only and ignores DateTimeKind, so a UTC
                    // value and a local value with the same ticks tie here and fall through to
                    // MaxTime.
                    int num2 = DateTime.Compare(item, item1);
                    if (num2 < zero) {
                        return num2;
                    }
                    else {
                        if (num2 > zero) {
                            return num2;
                        } else {
                            // MaxTime is an F# option, and F# generic comparison puts None before
                            // any Some. So a key with no MaxTime sorts ahead of one with a limit
                            // when all earlier fields tie.
                            int num4 = Microsoft.FSharp.Core.LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<FSharpOption<global::System.DateTime>>(Microsoft.FSharp.Core.LanguagePrimitives.GenericComparer, @this.MaxTime, obj.MaxTime);
                            int num3 = num4;
                            if (num3 < zero) {
                                return num3;
                            }
                            else {
                                if (num3 > zero) {
                                    return num3;
                                } else {
                                    bool item2 = @this.Force;
                                    bool item3 = obj.Force;
                                    // Maps each Force flag to 0 or 1 and subtracts, so the result
                                    // is always -1, 0 or 1, and false sorts before true. For
                                    // example, this.Force = false and obj.Force = true gives 0 - 1
                                    // = -1.
                                    int num5 = (!item2 ? 0 : 1) - (!item3 ? 0 : 1);
                                    if (num5 < zero) {
                                        return num5;
                                    }
                                    else {
                                        if (num5 > zero) {
                                            return num5;
                                        } else {
                                            string strcmp = @this.User;
                                            string strB = obj.User;
                                            // Last tie-breaker is an ordinal, culture-insensitive
                                            // comparison of UTF-16 code units. A null User sorts
                                            // before any non-null one, and two nulls are equal,
                                            // which makes the whole comparison return 0.
                                            return string.CompareOrdinal(strcmp, strB);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same field order and tie-breaking as CompareLicenseKeys, but the caller's comp is passed
        /// into the XId and MaxTime comparisons instead of GenericComparer. CheckOutTime, Force and
        /// User do not use comp, so the two methods can differ only on XId and MaxTime.
        /// </summary>
        internal static int CompareLicenseKeysWithComparer(IComparer comp, LicenseKey @this, LicenseKey objTemp, Microsoft.FSharp.Core.Unit unitVar) {
            int zero = 0;
            XId<global::System.Guid, LicenseKey> get = @this.XId;
            XId<global::System.Guid, LicenseKey> value = objTemp.XId;
            var arg00 = get;
            var arg10 = value;
            var ret = arg00.CompareTo((object)arg10, comp);
            int num1 = ret;
            if (num1 < zero) {
                return num1;
            }
            else {
                if (num1 > zero) {
                    return num1;
                } else {
                    // When XId ties, checkout time decides next, just as in the comparer-free
                    // version.
                    global::System.DateTime item = @this.CheckOutTime;
                    global::System.DateTime item1 = objTemp.CheckOutTime;
                    int num2 = DateTime.Compare(item, item1);
                    if (num2 < zero) {
                        return num2;
                    }
                    else {
                        if (num2 > zero) {
                            return num2;
                        } else {
                            int num4 = Microsoft.FSharp.Core.LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<FSharpOption<global::System.DateTime>>(comp, @this.MaxTime, objTemp.MaxTime);
                            int num3 = num4;
                            if (num3 < zero) {
                                return num3;
                            }
                            else {
                                if (num3 > zero) {
                                    return num3;
                                } else {
                                    bool item2 = @this.Force;
                                    bool item3 = objTemp.Force;
                                    // The same 0/1 subtraction as the comparer-free version: false
                                    // before true, and the result is confined to -1, 0 or 1.
                                    int num5 = (!item2 ? 0 : 1) - (!item3 ? 0 : 1);
                                    if (num5 < zero) {
                                        return num5;
                                    }
                                    else {
                                        if (num5 > zero) {
                                            return num5;
                                        } else {
                                            string strcmp = @this.User;
                                            string strB = objTemp.User;
                                            return string.CompareOrdinal(strcmp, strB);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Orders two DTOs by Users, WktId, DocDesc, ProductPath and then IPs, returning the first
        /// nonzero result. The list comparisons use F# structural ordering: elements are compared
        /// in turn, and a list that is a prefix of another sorts first. For example, Users ["a"]
        /// against ["a"; "b"] is negative, and no later field is read.
        /// </summary>
        internal static int CompareLicenseDtos(LicenseDto @this, LicenseDto obj, Microsoft.FSharp.Core.Unit unitVar) {
            int zero = 0;
            IComparer comparer = Microsoft.FSharp.Core.LanguagePrimitives.GenericComparer;
            FSharpList<string> item = @this.Users;
            FSharpList<string> item1 = obj.Users;
            FSharpList<string> arg00 = item;
            FSharpList<string> arg10 = item1;
            int num = arg00.CompareTo((object)arg10, comparer);
            int num1 = num;
            if (num1 < zero) {
                return num1;
            }
            else {
                if (num1 > zero) {
                    return num1;
                } else {
                    // WktId is a Guid, compared through generic comparison, which defers to Guid's
                    // own ordering.
                    int num3 = Microsoft.FSharp.Core.LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<global::System.Guid>(Microsoft.FSharp.Core.LanguagePrimitives.GenericComparer, @this.WktId, obj.WktId);
                    int num2 = num3;
                    if (num2 < zero) {
                        return num2;
                    }
                    else {
                        if (num2 > zero) {
                            return num2;
                        } else {
                            string strcmp = @this.DocDesc;
                            string strB = obj.DocDesc;
                            // DocDesc and ProductPath below both use ordinal comparison, so case
                            // and culture never make two strings equal, and null sorts first.
                            int num4 = string.CompareOrdinal(strcmp, strB);
                            if (num4 < zero) {
                                return num4;
                            }
                            else {
                                if (num4 > zero) {
                                    return num4;
                                } else {
                                    string strcmp1 = @this.ProductPath;
                                    string strB1 = obj.ProductPath;
                                    int num5 = string.CompareOrdinal(strcmp1, strB1);
                                    if (num5 < zero) {
                                        return num5;
                                    }
                                    else {
                                        if (num5 > zero) {
                                            return num5;
                                        } else {
                                            IComparer lastComparer = Microsoft.FSharp.Core.LanguagePrimitives.GenericComparer;
                                            FSharpList<string> item2 = @this.IPs;
                                            FSharpList<string> item3 = obj.IPs;
                                            FSharpList<string> arg001 = item2;
                                            FSharpList<string> arg101 = item3;
                                            // IPs is the final field, so its list comparison
                                            // result is returned as is, and 0 here means every
                                            // compared field matched.
                                            return arg001.CompareTo((object)arg101, lastComparer);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Comparer-taking counterpart of CompareLicenseDtos, with the same field order. comp
        /// reaches the Users and IPs list comparisons and the WktId comparison. DocDesc and
        /// ProductPath always use ordinal string comparison whatever comp is.
        /// </summary>
        internal static int CompareLicenseDtosWithComparer(IComparer comp, LicenseDto @this, LicenseDto objTemp, Microsoft.FSharp.Core.Unit unitVar) {
            int zero = 0;
            FSharpList<string> get = @this.Users;
            FSharpList<string> value = objTemp.Users;
            FSharpList<string> arg00 = get;
            FSharpList<string> arg10 = value;
            var ret = arg00.CompareTo((object)arg10, comp);
            int num = ret;
            int num1 = num;
            if (num1 < zero) {
                return num1;
            }
            else {
                if (num1 > zero) {
                    return num1;
                } else {
                    // The Guid comparison uses the supplied comp rather than GenericComparer.
                    int num3 = Microsoft.FSharp.Core.LanguagePrimitives.HashCompare.GenericComparisonWithComparerIntrinsic<global::System.Guid>(comp, @this.WktId, objTemp.WktId);
                    int num2 = num3;
                    if (num2 < zero) {
                        return num2;
                    }
                    else {
                        if (num2 > zero) {
                            return num2;
                        } else {
                            string strcmp = @this.DocDesc;
                            string strB = objTemp.DocDesc;
                            int num4 = string.CompareOrdinal(strcmp, strB);
                            if (num4 < zero) {
                                return num4;
                            }
                            else {
                                if (num4 > zero) {
                                    return num4;
                                } else {
                                    string strcmp1 = @this.ProductPath;
                                    string strB1 = objTemp.ProductPath;
                                    int num5 = string.CompareOrdinal(strcmp1, strB1);
                                    if (num5 < zero) {
                                        return num5;
                                    }
                                    else {
                                        if (num5 > zero) {
                                            return num5;
                                        } else {
                                            FSharpList<string> get1 = @this.IPs;
                                            FSharpList<string> value1 = objTemp.IPs;
                                            FSharpList<string> arg001 = get1;
                                            FSharpList<string> arg101 = value1;
                                            // As in CompareLicenseDtos, the IPs result is returned
                                            // directly as the last tie-breaker.
                                            return arg001.CompareTo((object)arg101, comp);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs once, before the class's static members are first used, so DefaultFileDialogArgs is
        /// set before any code can read it. The value is built with true as its first argument and
        /// null for the other three.
        /// </summary>
        static LicenseAndDialogHelpers() {
            DefaultFileDialogArgs = new FileDialogArgs(true, null, null, null);
        }

        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        internal static readonly FileDialogArgs DefaultFileDialogArgs;

        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        internal static int Counter;
        /// <summary>
        /// Wraps a string-to-unit function and forwards each call to it unchanged.
        /// CurriedStringClosure returns this type after taking its first string, so a second string
        /// completes the call.
        /// </summary>
        [global::System.Serializable]
        internal sealed class StringActionClosure : FSharpFunc<string, Unit> {
            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpFunc<string, Unit> Function;

            [global::System.Diagnostics.DebuggerNonUserCode]
            internal StringActionClosure(FSharpFunc<string, Unit> function) {
                this.Function = function;
            }

            public override Unit Invoke(string arg30) {
                return this.Function.Invoke(arg30);
            }
        }

        /// <summary>
        /// Turns a two-string curried function into closures: taking the first string yields a
        /// StringActionClosure bound to it. This lets FSharpFunc.InvokeFast in ShowErrorDialogAsync
        /// apply the title and the message in one call.
        /// </summary>
        [global::System.Serializable]
        internal sealed class CurriedStringClosure : FSharpFunc<string, FSharpFunc<string, Unit>> {
            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpFunc<string, FSharpFunc<string, Unit>> Function;

            [global::System.Diagnostics.DebuggerNonUserCode]
            internal CurriedStringClosure(FSharpFunc<string, FSharpFunc<string, Unit>> function) {
                this.Function = function;
            }

            public override FSharpFunc<string, Unit> Invoke(string arg20) {
                FSharpFunc<string, Unit> func = this.Function.Invoke(arg20);
                return new StringActionClosure(func);
            }
        }

        [global::System.Serializable]
        internal sealed class ShowErrorDialogAsync : FSharpFunc<Unit, FSharpAsync<Unit>> {
            public IPlatformGui @this;

            public ILogger Logger;

            public string title;

            public ErrorMessage<string> errMsg;

            public override FSharpAsync<Unit> Invoke(Unit unitVar) {
                // Converts the error message to its user-facing text once, and that text is used
                // for both the log entry and the dialog.
                string userString = ErrorMessageModule.toUserString<string>(this.errMsg);
                FSharpFunc<string, FSharpFunc<string, Unit>> fsFormatAlt =
                    logf<FSharpFunc<string, FSharpFunc<string, Unit>>>(this.Logger, LogLevel.Critical, new PrintfFormat<FSharpFunc<string, FSharpFunc<string, Unit>>, Unit, string, Unit, Tuple<string, string>>("%s\n%s"));

                // Supplies both strings to the "%s\n%s" logger at Critical level. For example,
                // title "Error" and message "Disk full" log "Error" and "Disk full" on two lines.
                FSharpFunc<string, string>.InvokeFast<Unit>(new CurriedStringClosure(fsFormatAlt), this.title, userString);
                // The alert shows the same title and text that were logged, and its async is
                // returned unchanged, so the caller decides when it runs.
                return this.@this.showAlertAsync.Invoke(new DialogContents(this.title, userString));
            }
        }

        /// <summary>
        /// Generic counterpart of StringActionClosure: it forwards a string to the wrapped function
        /// and returns that function's result.
        /// </summary>
        [global::System.Serializable]
        internal sealed class StringResultClosure<a> : FSharpFunc<string, a> {
            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpFunc<string, a> Function;

            [global::System.Diagnostics.DebuggerNonUserCode]
            internal StringResultClosure(FSharpFunc<string, a> function) {
                this.Function = function;
            }

            public override a Invoke(string arg20) {
                return this.Function.Invoke(arg20);
            }
        }

        /// <summary>
        /// Generic counterpart of CurriedStringClosure: taking the first string yields a
        /// StringResultClosure that waits for the second.
        /// </summary>
        [global::System.Serializable]
        internal sealed class CurriedStringResultClosure<a> : FSharpFunc<string, FSharpFunc<string, a>> {
            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpFunc<string, FSharpFunc<string, a>> Function;

            [global::System.Diagnostics.DebuggerNonUserCode]
            internal CurriedStringResultClosure(FSharpFunc<string, FSharpFunc<string, a>> function) {
                this.Function = function;
            }

            public override FSharpFunc<string, a> Invoke(string arg10) {
                FSharpFunc<string, a> func = this.Function.Invoke(arg10);
                return new StringResultClosure<a>(func);
            }
        }

        /// <summary>
        /// Async body that completes at once by passing the stored value to the activation's
        /// success continuation, without waiting on anything.
        /// </summary>
        [global::System.Serializable]
        internal sealed class AsyncReturnValue<a> : FSharpFunc<AsyncActivation<a>, AsyncReturn> {
            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public a value;

            [global::System.Diagnostics.DebuggerNonUserCode]
            internal AsyncReturnValue(a value) {
                this.value = value;
            }

            public override AsyncReturn Invoke(AsyncActivation<a> ctxt) {
                return AsyncActivation<a>.Success(ctxt, this.value);
            }
        }

        /// <summary>
        /// Deferred action whose Invoke formats title and msg as "%s\n%s" through the F#
        /// failwithf-style formatter. That formatter raises an exception carrying the formatted
        /// text once both strings are applied. Because of that, a value is never produced, and the
        /// generic result type lets this action stand in wherever an FSharpAsync of any type is
        /// expected.
        /// </summary>
        [global::System.Serializable]
        internal sealed class ThrowFormattedAsync<a> : FSharpFunc<Unit, FSharpAsync<a>> {
            public string title;

            public string msg;

            [global::System.Diagnostics.DebuggerNonUserCode]
            internal ThrowFormattedAsync(string title, string msg) {
                this.title = title;
                this.msg = msg;
            }

            public override FSharpAsync<a> Invoke(Unit _arg1) {
                FSharpFunc<string, FSharpFunc<string, a>> formatter =
                    PrintfModule.PrintFormatToStringThenFail<FSharpFunc<string, FSharpFunc<string, a>>, a>(new PrintfFormat<FSharpFunc<string, FSharpFunc<string, a>>, Unit, string, a, Tuple<string, string>>("%s\n%s"));

                a value1 = FSharpFunc<string, string>.InvokeFast<a>(new CurriedStringResultClosure<a>(formatter), this.title, this.msg);
                return AsyncPrimitives.MakeAsync<a>(new AsyncReturnValue<a>(value1));
            }
        }

        /// <summary>
        /// Async body that runs computation first and then, after it completes, calls binder with
        /// unit and continues with the async that binder returns. Both steps go through the
        /// activation's continuations.
        /// </summary>
        [global::System.Serializable]
        internal sealed class BindAsync<a> : FSharpFunc<AsyncActivation<a>, AsyncReturn> {
            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpAsync<Unit> computation;

            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            public FSharpFunc<Unit, FSharpAsync<a>> binder;

            [global::System.Diagnostics.DebuggerNonUserCode]
            internal BindAsync(FSharpAsync<Unit> computation, FSharpFunc<Unit, FSharpAsync<a>> binder) {
                this.computation = computation;
                this.binder = binder;
            }

            public override AsyncReturn Invoke(AsyncActivation<a> ctxt) {
                // AsyncPrimitives.Bind chains the two steps, so the binder never starts before the
                // computation finishes.
                return AsyncPrimitives.Bind<a, Unit>(ctxt, this.computation, this.binder);
            }
        }

        /// <summary>
        /// Shows the error as an alert and then fails with "title\nmessage", so the resulting async
        /// never yields a value of type a. Unlike ShowErrorDialogAsync, it writes no log entry. Its
        /// fields must also be set by the builder before Invoke.
        /// </summary>
        [global::System.Serializable]
        internal sealed class ShowErrorDialogResultAsync<a> : FSharpFunc<Unit, FSharpAsync<a>> {
            public IPlatformGui @this;

            public string title;

            public ErrorMessage<string> errMsg;

            public override FSharpAsync<a> Invoke(Unit unitVar) {
                string userString = ErrorMessageModule.toUserString<string>(this.errMsg);
                // Only builds the alert async here. The dialog appears when the bound computation
                // is run.
                FSharpAsync<Unit> computation = this.@this.showAlertAsync.Invoke(new DialogContents(this.title, userString));
                // The failing step is bound after the alert, so the user sees the dialog before
                // the exception surfaces.
                FSharpFunc<Unit, FSharpAsync<a>> binder = new ThrowFormattedAsync<a>(this.title, userString);
                return AsyncPrimitives.MakeAsync<a>(new BindAsync<a>(computation, binder));
            }
        }
    }



}
namespace BRIVOLIX.Core {
    /// <summary>
    /// Functions over Guid-based XId values; the second type parameter of XId is never read and
    /// serves only to tell identifier types apart.
    /// </summary>
    [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Module)]
    public static class XId {
        /// <summary>
        /// Pattern-matches the single XId case and returns the Guid it wraps.
        /// </summary>
        public static global::System.Guid @get<a>(XId<global::System.Guid, a> _arg1) {
            XId<global::System.Guid, a> xid = _arg1;
            return xid.item;
        }

        /// <summary>
        /// Treat this identifier as an identifier of a different type.
        /// 
        /// Useful to cast from external types to domain-specific types.
        /// </summary>
        public static XId<global::System.Guid, b> cast<a, b>(XId<global::System.Guid, a> id) {
            // The Guid is copied unchanged into a new XId that has only a different second type
            // parameter. Casting a key and casting it back therefore gives an identifier equal to
            // the original.
            global::System.Guid item = XId.@get<a>(_arg1: id);
            return XId<global::System.Guid, b>.NewXId(item);
        }
    }

    [global::Microsoft.FSharp.Core.CompilationMapping(global::Microsoft.FSharp.Core.SourceConstructFlags.Module)]
    public static class Id {
        /// <summary>
        /// Create an identifier given a concrete type name and an ID value
        /// </summary>
        public static Id<a> fromValue<a>(int value) {
            // Pairs the runtime full name of type a with the given int. For example, for a type
            // Order in namespace Shop, fromValue<Order>(7) yields an Id holding "Shop.Order" and
            // 7.
            return new Id<a>(typeof(a).FullName, value);
        }
    }
}
