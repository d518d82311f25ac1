// Stand-in for the System.Net.Json library: the game imports the namespace and calls nothing from it.
namespace System.Net.Json
{
}
