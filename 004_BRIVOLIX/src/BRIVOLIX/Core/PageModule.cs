/*
 * Turns a Page into its hash-route string by switching on the case tag. Tag 0 and any tag not
 * listed both map to "#/landing".
 */
namespace BRIVOLIX.Core;

using Microsoft.FSharp.Core;

[CompilationMapping(SourceConstructFlags.Module)]
public static class PageModule
{
    public static string toPage(Page page)
    {
        switch (page.Tag)
        {
            case 1:
                return "#/project";

            case 2:
                return "#/about";

            case 3:
                return "#/network-patch";

            case 4:
                return "#/licenses";

            case 0:
            default:
                return "#/landing";
        }
    }
}
