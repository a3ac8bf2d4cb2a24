/*
 * Declares an empty class with no members or behaviour of its own.
 */
using YAXLib;

namespace RoboPropDll
{
    public class PropGlobal
    {
    }
}
