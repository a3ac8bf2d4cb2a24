using YAXLib;
using BRANELORDevelopment.MyIO;

namespace RoboPropDll
{
    /// <summary>
    /// Holds no settings.
    /// </summary>
    public class PropGlobal
    {
    }
}
