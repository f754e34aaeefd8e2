/*
 * Exposes application command and message values as static properties that forward to
 * Constants.AppCmdValues, and defines small function objects that each send one fixed message. The
 * properties come in groups of three: a public command, an internal command, and the internal
 * message with the same name as that command. Each nested class derives from FSharpFunc, takes a
 * dispatch callback and calls it exactly once with one message, either a MsgSlot value or one of
 * the message properties below. Every class holds one shared Instance, created when the class is
 * first initialized.
 */
using System;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;

namespace BRIVOLIX.Core;

public static partial class AppModel {
    public static partial class AppCmd {
        /// <summary>
        /// Expression-bodied, so each read goes back to Constants.AppCmdValues instead of caching a
        /// value here; whatever that holder returns at the time of the read is what callers get.
        /// </summary>
        public static AppCmd<Msg> insertTrackBefore => Constants.AppCmdValues.InsertTrackBefore;
        /// <summary>
        /// Internal command paired with DeleteTrackMsg below; the message is also exposed on its
        /// own so DispatchDeleteTrackMsg can send it without going through this command.
        /// </summary>
        internal static AppCmd<Msg> DeleteTrack => Constants.AppCmdValues.DeleteTrack;
        /// <summary>
        /// Read by DispatchDeleteTrackMsg.Invoke on every call, so the message sent is the one
        /// Constants.AppCmdValues holds at dispatch time, not at class initialization.
        /// </summary>
        internal static Msg DeleteTrackMsg => Constants.AppCmdValues.DeleteTrackMsg;

        /// <summary>
        /// Same grouping as above: a public lowercase command, then an internal command and its
        /// message of the same name, all forwarded without change.
        /// </summary>
        public static AppCmd<Msg> save => Constants.AppCmdValues.Save;
        internal static AppCmd<Msg> CloseProject => Constants.AppCmdValues.CloseProject;
        internal static Msg CloseProjectMsg => Constants.AppCmdValues.CloseProjectMsg;

        public static AppCmd<Msg> saveAs => Constants.AppCmdValues.SaveAs;
        internal static AppCmd<Msg> RevertProject => Constants.AppCmdValues.RevertProject;
        internal static Msg RevertProjectMsg => Constants.AppCmdValues.RevertProjectMsg;

        /// <summary>
        /// Public and internal members in each group forward to different entries of
        /// Constants.AppCmdValues; nothing here links the public command to the internal pair
        /// beside it.
        /// </summary>
        public static AppCmd<Msg> netPatch => Constants.AppCmdValues.NetPatch;
        internal static AppCmd<Msg> ExportMix => Constants.AppCmdValues.ExportMix;
        internal static Msg ExportMixMsg => Constants.AppCmdValues.ExportMixMsg;

        public static AppCmd<Msg> licensesPage => Constants.AppCmdValues.LicensesPage;
        internal static AppCmd<Msg> ImportMix => Constants.AppCmdValues.ImportMix;
        internal static Msg ImportMixMsg => Constants.AppCmdValues.ImportMixMsg;

        public static AppCmd<Msg> newProj => Constants.AppCmdValues.NewProj;
        internal static AppCmd<Msg> RenameTrack => Constants.AppCmdValues.RenameTrack;
        internal static Msg RenameTrackMsg => Constants.AppCmdValues.RenameTrackMsg;

        public static AppCmd<Msg> openProj => Constants.AppCmdValues.OpenProj;
        internal static AppCmd<Msg> DuplicateTrack => Constants.AppCmdValues.DuplicateTrack;
        internal static Msg DuplicateTrackMsg => Constants.AppCmdValues.DuplicateTrackMsg;

        public static AppCmd<Msg> operatorView => Constants.AppCmdValues.OperatorView;
        internal static AppCmd<Msg> MoveTrackUp => Constants.AppCmdValues.MoveTrackUp;
        internal static Msg MoveTrackUpMsg => Constants.AppCmdValues.MoveTrackUpMsg;

        public static AppCmd<Msg> panic => Constants.AppCmdValues.Panic;
        internal static AppCmd<Msg> MoveTrackDown => Constants.AppCmdValues.MoveTrackDown;
        internal static Msg MoveTrackDownMsg => Constants.AppCmdValues.MoveTrackDownMsg;

        /// <summary>
        /// Read-only forwarding like the rest; there is no setter, so changing what these return
        /// means changing Constants.AppCmdValues.
        /// </summary>
        public static AppCmd<Msg> refreshUI => Constants.AppCmdValues.RefreshUI;
        internal static AppCmd<Msg> ClearLog => Constants.AppCmdValues.ClearLog;
        internal static Msg ClearLogMsg => Constants.AppCmdValues.ClearLogMsg;

        /// <summary>
        /// Internal ClearLog and ResetLayout in this region follow the same command-plus-message
        /// pattern and have matching dispatch classes further down.
        /// </summary>
        public static AppCmd<Msg> reloadAppWindow => Constants.AppCmdValues.ReloadAppWindow;
        internal static AppCmd<Msg> ResetLayout => Constants.AppCmdValues.ResetLayout;
        internal static Msg ResetLayoutMsg => Constants.AppCmdValues.ResetLayoutMsg;

        public static AppCmd<Msg> showDevTools => Constants.AppCmdValues.ShowDevTools;
        internal static AppCmd<Msg> ToggleMute => Constants.AppCmdValues.ToggleMute;
        internal static Msg ToggleMuteMsg => Constants.AppCmdValues.ToggleMuteMsg;

        public static AppCmd<Msg> showCueEditorPanel => Constants.AppCmdValues.ShowCueEditorPanel;
        internal static AppCmd<Msg> ToggleSolo => Constants.AppCmdValues.ToggleSolo;
        internal static Msg ToggleSoloMsg => Constants.AppCmdValues.ToggleSoloMsg;

        public static AppCmd<Msg> showTriggerEditorPanel => Constants.AppCmdValues.ShowTriggerEditorPanel;
        internal static AppCmd<Msg> ShowInspector => Constants.AppCmdValues.ShowInspector;
        internal static Msg ShowInspectorMsg => Constants.AppCmdValues.ShowInspectorMsg;

        public static AppCmd<Msg> showTrackControllerPanel => Constants.AppCmdValues.ShowTrackControllerPanel;
        internal static AppCmd<Msg> HideInspector => Constants.AppCmdValues.HideInspector;
        internal static Msg HideInspectorMsg => Constants.AppCmdValues.HideInspectorMsg;

        /// <summary>
        /// Function object of type dispatch-to-Unit: given the dispatch callback it sends MsgSlot03
        /// once and returns what dispatch returns. It has no instance fields, so the single shared
        /// Instance serves every caller.
        /// </summary>
        [Serializable]
        internal sealed class DispatchCmd1 : FSharpFunc<FSharpFunc<Msg, Unit>, Unit> {
            /// <summary>
            /// Internal constructor keeps creation inside the assembly; the static Instance field
            /// is the one object built here.
            /// </summary>
            internal DispatchCmd1() { }
            /// <summary>
            /// MsgSlot03 is read at call time, so the message sent is whatever that member holds
            /// when dispatch runs.
            /// </summary>
            public override Unit Invoke(FSharpFunc<Msg, Unit> dispatch) => dispatch.Invoke(MsgSlot03);
            /// <summary>
            /// Static readonly, so it is created once during type initialization and cannot be
            /// replaced afterwards.
            /// </summary>
            internal static readonly DispatchCmd1 Instance = new DispatchCmd1();
        }

        /// <summary>
        /// Same shape as DispatchCmd1 but sends MsgSlot05; the twelve numbered classes each send
        /// one odd-numbered slot, 03 through 25, in order.
        /// </summary>
        [Serializable]
        internal sealed class DispatchCmd2 : FSharpFunc<FSharpFunc<Msg, Unit>, Unit> {
            internal DispatchCmd2() { }
            /// <summary>
            /// One dispatch call per Invoke; if dispatch throws, the exception passes straight to
            /// the caller because nothing here catches it.
            /// </summary>
            public override Unit Invoke(FSharpFunc<Msg, Unit> dispatch) => dispatch.Invoke(MsgSlot05);
            internal static readonly DispatchCmd2 Instance = new DispatchCmd2();
        }

        [Serializable]
        internal sealed class DispatchCmd3 : FSharpFunc<FSharpFunc<Msg, Unit>, Unit> {
            internal DispatchCmd3() { }
            public override Unit Invoke(FSharpFunc<Msg, Unit> dispatch) => dispatch.Invoke(MsgSlot07);
            internal static readonly DispatchCmd3 Instance = new DispatchCmd3();
        }

        [Serializable]
        internal sealed class DispatchCmd4 : FSharpFunc<FSharpFunc<Msg, Unit>, Unit> {
            internal DispatchCmd4() { }
            public override Unit Invoke(FSharpFunc<Msg, Unit> dispatch) => dispatch.Invoke(MsgSlot09);
            internal static readonly DispatchCmd4 Instance = new DispatchCmd4();
        }

        /// <summary>
        /// DispatchCmd5 sends MsgSlot11; each number maps to slot 2n+1, so class 5 gives 2*5+1 =
        /// 11.
        /// </summary>
        [Serializable]
        internal sealed class DispatchCmd5 : FSharpFunc<FSharpFunc<Msg, Unit>, Unit> {
            internal DispatchCmd5() { }
            public override Unit Invoke(FSharpFunc<Msg, Unit> dispatch) => dispatch.Invoke(MsgSlot11);
            internal static readonly DispatchCmd5 Instance = new DispatchCmd5();
        }

        [Serializable]
        internal sealed class DispatchCmd6 : FSharpFunc<FSharpFunc<Msg, Unit>, Unit> {
            internal DispatchCmd6() { }
            public override Unit Invoke(FSharpFunc<Msg, Unit> dispatch) => dispatch.Invoke(MsgSlot13);
            internal static readonly DispatchCmd6 Instance = new DispatchCmd6();
        }

        [Serializable]
        internal sealed class DispatchCmd7 : FSharpFunc<FSharpFunc<Msg, Unit>, Unit> {
            internal DispatchCmd7() { }
            public override Unit Invoke(FSharpFunc<Msg, Unit> dispatch) => dispatch.Invoke(MsgSlot15);
            internal static readonly DispatchCmd7 Instance = new DispatchCmd7();
        }

        [Serializable]
        internal sealed class DispatchCmd8 : FSharpFunc<FSharpFunc<Msg, Unit>, Unit> {
            internal DispatchCmd8() { }
            public override Unit Invoke(FSharpFunc<Msg, Unit> dispatch) => dispatch.Invoke(MsgSlot17);
            internal static readonly DispatchCmd8 Instance = new DispatchCmd8();
        }

        [Serializable]
        internal sealed class DispatchCmd9 : FSharpFunc<FSharpFunc<Msg, Unit>, Unit> {
            internal DispatchCmd9() { }
            public override Unit Invoke(FSharpFunc<Msg, Unit> dispatch) => dispatch.Invoke(MsgSlot19);
            internal static readonly DispatchCmd9 Instance = new DispatchCmd9();
        }

        /// <summary>
        /// DispatchCmd10 sends MsgSlot21, following the same 2n+1 rule: 2*10+1 = 21.
        /// </summary>
        [Serializable]
        internal sealed class DispatchCmd10 : FSharpFunc<FSharpFunc<Msg, Unit>, Unit> {
            internal DispatchCmd10() { }
            public override Unit Invoke(FSharpFunc<Msg, Unit> dispatch) => dispatch.Invoke(MsgSlot21);
            internal static readonly DispatchCmd10 Instance = new DispatchCmd10();
        }

        [Serializable]
        internal sealed class DispatchCmd11 : FSharpFunc<FSharpFunc<Msg, Unit>, Unit> {
            internal DispatchCmd11() { }
            public override Unit Invoke(FSharpFunc<Msg, Unit> dispatch) => dispatch.Invoke(MsgSlot23);
            internal static readonly DispatchCmd11 Instance = new DispatchCmd11();
        }

        /// <summary>
        /// Last numbered class: DispatchCmd12 sends MsgSlot25 (2*12+1). The classes after it send
        /// named messages instead of slots.
        /// </summary>
        [Serializable]
        internal sealed class DispatchCmd12 : FSharpFunc<FSharpFunc<Msg, Unit>, Unit> {
            internal DispatchCmd12() { }
            public override Unit Invoke(FSharpFunc<Msg, Unit> dispatch) => dispatch.Invoke(MsgSlot25);
            internal static readonly DispatchCmd12 Instance = new DispatchCmd12();
        }

        /// <summary>
        /// Sends DeleteTrackMsg through the given dispatch. It differs from the numbered classes
        /// only in which message it reads.
        /// </summary>
        [Serializable]
        internal sealed class DispatchDeleteTrackMsg : FSharpFunc<FSharpFunc<Msg, Unit>, Unit> {
            internal DispatchDeleteTrackMsg() { }
            /// <summary>
            /// Goes through the DeleteTrackMsg property, so each call reaches
            /// Constants.AppCmdValues.DeleteTrackMsg again.
            /// </summary>
            public override Unit Invoke(FSharpFunc<Msg, Unit> dispatch) => dispatch.Invoke(DeleteTrackMsg);
            internal static readonly DispatchDeleteTrackMsg Instance = new DispatchDeleteTrackMsg();
        }

        /// <summary>
        /// Sends CloseProjectMsg once per Invoke; it shares the singleton and stateless shape of
        /// every other dispatch class here.
        /// </summary>
        [Serializable]
        internal sealed class DispatchCloseProjectMsg : FSharpFunc<FSharpFunc<Msg, Unit>, Unit> {
            internal DispatchCloseProjectMsg() { }
            public override Unit Invoke(FSharpFunc<Msg, Unit> dispatch) => dispatch.Invoke(CloseProjectMsg);
            internal static readonly DispatchCloseProjectMsg Instance = new DispatchCloseProjectMsg();
        }

        [Serializable]
        internal sealed class DispatchRevertProjectMsg : FSharpFunc<FSharpFunc<Msg, Unit>, Unit> {
            internal DispatchRevertProjectMsg() { }
            public override Unit Invoke(FSharpFunc<Msg, Unit> dispatch) => dispatch.Invoke(RevertProjectMsg);
            internal static readonly DispatchRevertProjectMsg Instance = new DispatchRevertProjectMsg();
        }

        /// <summary>
        /// Sends ExportMixMsg; ImportMix below has a matching class of its own, so the two messages
        /// never share a dispatcher.
        /// </summary>
        [Serializable]
        internal sealed class DispatchExportMixMsg : FSharpFunc<FSharpFunc<Msg, Unit>, Unit> {
            internal DispatchExportMixMsg() { }
            public override Unit Invoke(FSharpFunc<Msg, Unit> dispatch) => dispatch.Invoke(ExportMixMsg);
            internal static readonly DispatchExportMixMsg Instance = new DispatchExportMixMsg();
        }

        [Serializable]
        internal sealed class DispatchImportMixMsg : FSharpFunc<FSharpFunc<Msg, Unit>, Unit> {
            internal DispatchImportMixMsg() { }
            public override Unit Invoke(FSharpFunc<Msg, Unit> dispatch) => dispatch.Invoke(ImportMixMsg);
            internal static readonly DispatchImportMixMsg Instance = new DispatchImportMixMsg();
        }

        [Serializable]
        internal sealed class DispatchRenameTrackMsg : FSharpFunc<FSharpFunc<Msg, Unit>, Unit> {
            internal DispatchRenameTrackMsg() { }
            public override Unit Invoke(FSharpFunc<Msg, Unit> dispatch) => dispatch.Invoke(RenameTrackMsg);
            internal static readonly DispatchRenameTrackMsg Instance = new DispatchRenameTrackMsg();
        }

        [Serializable]
        internal sealed class DispatchDuplicateTrackMsg : FSharpFunc<FSharpFunc<Msg, Unit>, Unit> {
            internal DispatchDuplicateTrackMsg() { }
            public override Unit Invoke(FSharpFunc<Msg, Unit> dispatch) => dispatch.Invoke(DuplicateTrackMsg);
            internal static readonly DispatchDuplicateTrackMsg Instance = new DispatchDuplicateTrackMsg();
        }

        /// <summary>
        /// MoveTrackUp and MoveTrackDown each get their own class, and each sends only its own
        /// message with no argument, so which track moves is not carried here.
        /// </summary>
        [Serializable]
        internal sealed class DispatchMoveTrackUpMsg : FSharpFunc<FSharpFunc<Msg, Unit>, Unit> {
            internal DispatchMoveTrackUpMsg() { }
            public override Unit Invoke(FSharpFunc<Msg, Unit> dispatch) => dispatch.Invoke(MoveTrackUpMsg);
            internal static readonly DispatchMoveTrackUpMsg Instance = new DispatchMoveTrackUpMsg();
        }

        [Serializable]
        internal sealed class DispatchMoveTrackDownMsg : FSharpFunc<FSharpFunc<Msg, Unit>, Unit> {
            internal DispatchMoveTrackDownMsg() { }
            public override Unit Invoke(FSharpFunc<Msg, Unit> dispatch) => dispatch.Invoke(MoveTrackDownMsg);
            internal static readonly DispatchMoveTrackDownMsg Instance = new DispatchMoveTrackDownMsg();
        }

        /// <summary>
        /// Sends ClearLogMsg, the message half of the ClearLog pair declared above.
        /// </summary>
        [Serializable]
        internal sealed class DispatchClearLogMsg : FSharpFunc<FSharpFunc<Msg, Unit>, Unit> {
            internal DispatchClearLogMsg() { }
            public override Unit Invoke(FSharpFunc<Msg, Unit> dispatch) => dispatch.Invoke(ClearLogMsg);
            internal static readonly DispatchClearLogMsg Instance = new DispatchClearLogMsg();
        }

        [Serializable]
        internal sealed class DispatchResetLayoutMsg : FSharpFunc<FSharpFunc<Msg, Unit>, Unit> {
            internal DispatchResetLayoutMsg() { }
            public override Unit Invoke(FSharpFunc<Msg, Unit> dispatch) => dispatch.Invoke(ResetLayoutMsg);
            internal static readonly DispatchResetLayoutMsg Instance = new DispatchResetLayoutMsg();
        }

        /// <summary>
        /// Sends ToggleMuteMsg. Invoking the same Instance twice sends the same message twice,
        /// because nothing here tracks mute state.
        /// </summary>
        [Serializable]
        internal sealed class DispatchToggleMuteMsg : FSharpFunc<FSharpFunc<Msg, Unit>, Unit> {
            internal DispatchToggleMuteMsg() { }
            public override Unit Invoke(FSharpFunc<Msg, Unit> dispatch) => dispatch.Invoke(ToggleMuteMsg);
            internal static readonly DispatchToggleMuteMsg Instance = new DispatchToggleMuteMsg();
        }

        /// <summary>
        /// Last dispatch class: sends ToggleSoloMsg. ShowInspector and HideInspector have message
        /// properties above but no dispatch class in this part.
        /// </summary>
        [Serializable]
        internal sealed class DispatchToggleSoloMsg : FSharpFunc<FSharpFunc<Msg, Unit>, Unit> {
            internal DispatchToggleSoloMsg() { }
            /// <summary>
            /// Like ToggleMute, each call hands the same message to dispatch and returns its Unit
            /// result unchanged.
            /// </summary>
            public override Unit Invoke(FSharpFunc<Msg, Unit> dispatch) => dispatch.Invoke(ToggleSoloMsg);
            internal static readonly DispatchToggleSoloMsg Instance = new DispatchToggleSoloMsg();
        }
    }
}
