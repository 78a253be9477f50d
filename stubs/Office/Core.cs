// Stand-in for Office's shared types (Microsoft.Office.Core), used where Office is not installed so
// that the project builds. Only the members the project calls are here.
namespace Microsoft.Office.Core
{
    public enum MsoShapeType { msoChart = 3, msoPicture = 13 }
}
