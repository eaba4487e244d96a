// Stand-in for a data-centre plug-in's static table record, which the game names in a type alias and
// never calls.
namespace MirutilitySample.DataCenter.StaticData
{
    public class TableVO
    {
    }
}
