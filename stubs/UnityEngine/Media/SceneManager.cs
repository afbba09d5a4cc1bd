// Stand-in for the engine's UnityEngine.SceneManagement namespace. The scripts import it but call
// nothing in it: the host loads one scene per run (see UnityEngine.StandIn.Engine).
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
    }
}
