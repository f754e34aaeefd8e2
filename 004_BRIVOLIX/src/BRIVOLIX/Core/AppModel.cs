/*
 * Moves a pane from one tab and pane position to another and returns the updated app with an empty
 * command list. It looks up the source pane in the project's pane map and passes it to
 * PaneMoveBinder through the option builder's Bind to get new panes. ProjectData, Project and App
 * are then rebuilt with only the panes replaced. When source and target match, or the lookup or
 * bind gives nothing, the app comes back unchanged.
 */
using System;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;

namespace BRIVOLIX.Core;

public static partial class AppModel
{
  internal static Tuple<AppModel.App<AppModel.Msg>,
    FSharpList<FSharpFunc<FSharpFunc<AppModel.Msg, Unit>, Unit>>> MovePane(
      AppModel.App<AppModel.Msg> app,
      int toTabI,
      PaneId toPaneId,
      int fromTabI,
      PaneId fromPaneId,
      Unit unitVar)
  {
    // Moving a pane onto itself in the same tab is a no-op, so it returns early without running
    // the binder.
    if (fromPaneId.Equals(
          toPaneId,
          LanguagePrimitives.GenericEqualityComparer)
          && fromTabI == toTabI)
    {
      var starter4 = app;
      var starter5 = FSharpList<FSharpFunc<FSharpFunc<AppModel.Msg, Unit>, Unit>>.Empty;
      return new Tuple<AppModel.App<AppModel.Msg>,
        FSharpList<FSharpFunc<FSharpFunc<AppModel.Msg, Unit>, Unit>>>(starter4, starter5);
    }
    var p0 = app.ady.ado;
    var p1 = p0.adn;
    // TryFind gives None when fromPaneId is not in the map, and Bind then skips the binder.
    var fp = MapModule.TryFind<PaneId, DynamicPane>(fromPaneId, p1.adg);
    FSharpOption<AppModel.Panes> bindDone = OptionBuilder.maybe.Bind<DynamicPane, AppModel.Panes>(
        fp,
        new AppModel.PaneMoveBinder(toTabI, toPaneId, fromTabI, fromPaneId, p1));
    // A null FSharpOption is None, which falls through to return the original app.
    if (bindDone != null)
    {
      var panes = bindDone.Value;
      var bool0 = app.adx;
      AppModel.Project project0 = app.ady;
      AppModel.ProjectData projectData0 = app.ady.ado;
      // Every existing ProjectData field is carried over except the last, which takes the new
      // panes.
      var projectData1 = new AppModel.ProjectData(
          projectData0.adh,
          projectData0.adi,
          projectData0.adj,
          projectData0.adk,
          projectData0.adl,
          projectData0.adm,
          panes);
      var project_86820 = project0.adp;
      var project_86821 = project0.adq;
      // Project and App are rebuilt around the new ProjectData, keeping all their other fields.
      var project1 = new AppModel.Project(projectData1, project_86820, project_86821);
      var starter2 = new AppModel.App<AppModel.Msg>(bool0, project1, app.adz, app.aea, app.aeb, app.aec, app.aed);
      var starter3 = FSharpList<FSharpFunc<FSharpFunc<AppModel.Msg, Unit>, Unit>>.Empty;
      return new Tuple<AppModel.App<AppModel.Msg>,
        FSharpList<FSharpFunc<FSharpFunc<AppModel.Msg, Unit>, Unit>>>(starter2, starter3);
    }

    {
      var starter0 = app;
      var starter1 = FSharpList<FSharpFunc<FSharpFunc<AppModel.Msg, Unit>, Unit>>.Empty;
      return new Tuple<AppModel.App<AppModel.Msg>,
        FSharpList<FSharpFunc<FSharpFunc<AppModel.Msg, Unit>, Unit>>>(starter0, starter1);
    }
  }
}
