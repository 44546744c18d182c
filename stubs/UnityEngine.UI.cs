// Stands in for Unity's UI package, which Unity compiles from source with the game. The scripts
// only name its namespace.
namespace UnityEngine.UI
{
}
