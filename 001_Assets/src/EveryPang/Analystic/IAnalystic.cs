// Own type missing from the first commit, written from its caller: an analytics module that AnalysticBase implements
// (it registers itself with the AnalysticWrapper, which initialises every registered module).
namespace EveryPang.Analystic
{
    public interface IAnalystic
    {
        void SetAnalysticWrapper(AnalysticWrapper wrapper);
        void InitAnalystic(AnalysticWrapper wrapper);
    }
}
