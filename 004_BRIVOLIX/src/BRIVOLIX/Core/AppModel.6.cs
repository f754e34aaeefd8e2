/*
 * Gives value equality, ordering and hashing to small message and mode types, each of which is one
 * of a fixed set of cases. CmdPaletteMsg values compare by case and, for SetInputText, also by
 * text. InsertMode keeps two shared instances told apart by an integer tag. PaneMsg cases carry a
 * tab index and order first by case, then by index. The overloads that take a comparer ignore it
 * and forward to the typed methods or the same tag test, so every path gives the same answer.
 */
using System;
using System.Collections;
using System.Diagnostics;
using Microsoft.FSharp.Core;

namespace BRIVOLIX.Core
{
    public static partial class AppModel
    {
        public abstract partial class CmdPaletteMsg : IEquatable<CmdPaletteMsg>, IStructuralEquatable, IComparable<CmdPaletteMsg>, IComparable, IStructuralComparable
        {
            /// <summary>
            /// The comparer is ignored. A null argument or one that is not a CmdPaletteMsg gives
            /// false.
            /// </summary>
            public bool Equals(object obj, IEqualityComparer comp)
            {
                if (obj is CmdPaletteMsg cmdPaletteMsg)
                {
                    return Equals(cmdPaletteMsg);
                }

                return false;
            }

            public bool Equals(CmdPaletteMsg obj)
            {
                if (obj != null)
                {
                    // Cases are told apart only by whether each side is SetInputText. Two messages
                    // that are both something else, such as two _ToggleVisible values, fall
                    // through to true.
                    bool isSetInputText = this is SetInputText;
                    bool otherIsSetInputText = obj is SetInputText;
                    if (isSetInputText == otherIsSetInputText)
                    {
                        if (this is SetInputText setInputText)
                        {
                            // string.Equals compares ordinally and is case-sensitive. Two null
                            // items count as equal.
                            return string.Equals(setInputText.item, ((SetInputText)obj).item);
                        }

                        // Both sides are the case without data, so matching case is enough.
                        return true;
                    }

                    return false;
                }

                return false;
            }

            /// <summary>
            /// Sealed so that object equality always goes through the typed Equals above.
            /// </summary>
            public sealed override bool Equals(object obj)
            {
                if (obj is CmdPaletteMsg cmdPaletteMsg)
                {
                    return Equals(cmdPaletteMsg);
                }

                return false;
            }

            [Serializable]
            internal class _ToggleVisible : CmdPaletteMsg
            {
                /// <summary>
                /// The internal constructor keeps new cases and instances inside this assembly.
                /// </summary>
                internal _ToggleVisible()
                {
                }
            }

            [Serializable]
            public class SetInputText : CmdPaletteMsg
            {
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal readonly string item;

                /// <summary>
                /// The text is stored as given, and null is not rejected.
                /// </summary>
                internal SetInputText(string item)
                {
                    this.item = item;
                }

                public string Item => item;
            }
        }

        [Serializable]
        public sealed class InsertMode : IEquatable<InsertMode>, IStructuralEquatable, IComparable<InsertMode>, IComparable, IStructuralComparable
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal readonly int _tag;

            /// <summary>
            /// These two instances are what Before and After return, so tag 0 is Before and tag 1
            /// is After.
            /// </summary>
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal static readonly InsertMode _unique_Before = new InsertMode(0);

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            internal static readonly InsertMode _unique_After = new InsertMode(1);

            /// <summary>
            /// ToString checks only IsBefore, so any tag other than 0 would print as "After".
            /// </summary>
            internal InsertMode(int tag)
            {
                this._tag = tag;
            }

            public static InsertMode Before => _unique_Before;

            public bool IsBefore => Tag == 0;

            public static InsertMode After => _unique_After;

            public bool IsAfter => Tag == 1;

            public int Tag => _tag;

            public override string ToString()
            {
                return IsBefore ? "Before" : "After";
            }

            /// <summary>
            /// Before sorts ahead of After: Before.CompareTo(After) gives 0 - 1 = -1. A null
            /// argument sorts lower, so the result is 1.
            /// </summary>
            public int CompareTo(InsertMode obj)
            {
                if (obj != null)
                {
                    int num = _tag;
                    int num2 = obj._tag;
                    if (num == num2)
                    {
                        return 0;
                    }

                    return num - num2;
                }

                return 1;
            }

            /// <summary>
            /// The cast throws InvalidCastException for an object that is not an InsertMode. A null
            /// object casts to null, so the result is 1.
            /// </summary>
            public int CompareTo(object obj)
            {
                return CompareTo((InsertMode)obj);
            }

            public int CompareTo(object obj, IComparer comp)
            {
                return CompareTo((InsertMode)obj);
            }

            /// <summary>
            /// The tag is the hash, so Before hashes to 0 and After hashes to 1, which matches
            /// equality by tag.
            /// </summary>
            public int GetHashCode(IEqualityComparer comp)
            {
                return _tag;
            }

            /// <summary>
            /// GenericEqualityComparer is passed in but not used by the overload it reaches.
            /// </summary>
            public override sealed int GetHashCode()
            {
                return GetHashCode(LanguagePrimitives.GenericEqualityComparer);
            }

            public bool Equals(object obj, IEqualityComparer comp)
            {
                if (obj is InsertMode insertMode)
                {
                    return _tag == insertMode._tag;
                }

                return false;
            }

            public bool Equals(InsertMode obj)
            {
                if (obj != null)
                {
                    return _tag == obj._tag;
                }

                return false;
            }

            public override sealed bool Equals(object obj)
            {
                if (obj is InsertMode insertMode)
                {
                    return Equals(insertMode);
                }

                return false;
            }
        }

        [Serializable]
        public abstract partial class PaneMsg : IEquatable<PaneMsg>, IStructuralEquatable, IComparable<PaneMsg>, IComparable, IStructuralComparable
        {
            [Serializable]
            public class CloseTab : PaneMsg
            {
                /// <summary>
                /// The tab index this message refers to. It drives equality, ordering and the hash.
                /// </summary>
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal readonly int item;

                internal CloseTab(int item)
                {
                    this.item = item;
                }

                public int Item => item;
            }

            [Serializable]
            public partial class FocusTab : PaneMsg
            {
                /// <summary>
                /// FocusTab's tab index, compared and hashed the same way as CloseTab's.
                /// </summary>
                [DebuggerBrowsable(DebuggerBrowsableState.Never)]
                internal readonly int item;

                internal FocusTab(int item)
                {
                    this.item = item;
                }
            }

            /// <summary>
            /// The internal constructor limits PaneMsg to its nested cases within the assembly.
            /// </summary>
            internal PaneMsg()
            {
            }

            public static PaneMsg NewCloseTab(int item)
            {
                return new CloseTab(item);
            }

            public bool IsCloseTab => this is CloseTab;

            public static PaneMsg NewFocusTab(int item)
            {
                return new FocusTab(item);
            }

            public bool IsFocusTab => this is FocusTab;

            /// <summary>
            /// CloseTab is tag 0 and every other value is tag 1. CompareTo and Equals check tags
            /// before they cast to a case.
            /// </summary>
            public int Tag => (!(this is FocusTab)) ? 0 : 1;

            public override string ToString()
            {
                if (this is CloseTab closeTab)
                {
                    return $"CloseTab {closeTab.item}";
                }

                // Anything that is not CloseTab is cast to FocusTab.
                return $"FocusTab {((FocusTab)this).item}";
            }

            public int CompareTo(PaneMsg obj)
            {
                if (obj != null)
                {
                    int tag = Tag;
                    int tag2 = obj.Tag;
                    if (tag == tag2)
                    {
                        if (this is CloseTab closeTab)
                        {
                            int num = closeTab.item;
                            int num2 = ((CloseTab)obj).item;
                            // The sign comes from two comparisons instead of a subtraction, so
                            // extreme indexes cannot overflow. For example, 5 against 3 gives 1 -
                            // 0 = 1, and 3 against 5 gives 0 - 1 = -1.
                            return ((num > num2) ? 1 : 0) - ((num < num2) ? 1 : 0);
                        }

                        int num3 = ((FocusTab)this).item;
                        int num4 = ((FocusTab)obj).item;
                        return ((num3 > num4) ? 1 : 0) - ((num3 < num4) ? 1 : 0);
                    }

                    // When the cases differ, CloseTab (0) sorts before FocusTab (1), giving -1 or
                    // 1 regardless of the indexes.
                    return tag - tag2;
                }

                // A null argument sorts lower.
                return 1;
            }

            public int CompareTo(object obj)
            {
                return CompareTo((PaneMsg)obj);
            }

            public int CompareTo(object obj, IComparer comp)
            {
                return CompareTo((PaneMsg)obj);
            }

            public int GetHashCode(IEqualityComparer comp)
            {
                int tag;
                // For CloseTab the tag is 0, so the mixing term (tag << 6) + (tag >> 2) is 0 and
                // the hash is -1640531527 + item. The addition wraps on overflow in the default
                // unchecked context.
                if (this is CloseTab closeTab)
                {
                    tag = 0;
                    return -1640531527 + (closeTab.item + ((tag << 6) + (tag >> 2)));
                }

                FocusTab focusTab = (FocusTab)this;
                // For FocusTab, tag 1 adds (1 << 6) + (1 >> 2) = 64. So FocusTab 2 hashes to
                // -1640531527 + 66.
                tag = 1;
                return -1640531527 + (focusTab.item + ((tag << 6) + (tag >> 2)));
            }

            public override sealed int GetHashCode()
            {
                return GetHashCode(LanguagePrimitives.GenericEqualityComparer);
            }

            public bool Equals(object obj, IEqualityComparer comp)
            {
                if (obj is PaneMsg paneMsg)
                {
                    return Equals(paneMsg);
                }

                return false;
            }

            public bool Equals(PaneMsg obj)
            {
                if (obj != null)
                {
                    // Tags are compared first, so the casts below only run when both sides are the
                    // same case.
                    int tag = Tag;
                    int tag2 = obj.Tag;
                    if (tag == tag2)
                    {
                        if (this is CloseTab closeTab)
                        {
                            // Same case, so equality rests on the tab index alone.
                            return closeTab.item == ((CloseTab)obj).item;
                        }

                        return ((FocusTab)this).item == ((FocusTab)obj).item;
                    }

                    return false;
                }

                return false;
            }

            public override sealed bool Equals(object obj)
            {
                // Sealed like CmdPaletteMsg's override, so a PaneMsg compared with any other type
                // is never equal.
                if (obj is PaneMsg paneMsg)
                {
                    return Equals(paneMsg);
                }

                return false;
            }
        }
    }
}
