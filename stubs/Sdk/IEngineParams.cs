// Stand-in for the maker's analytics SDK: the game's own parameters, sent with every event.
using System.Collections.Generic;

namespace AnalyticsPack
{
    public interface IEngineParams
    {
        Dictionary<string, string> GetAllParams();
    }
}
