// Stand-in for the LuaInterface namespace: the scripts only import it, so it holds nothing they use.
namespace LuaInterface
{
    class Placeholder { }
}
