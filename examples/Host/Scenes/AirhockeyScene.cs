// The air hockey scene ("airhockey"), built in code as the scene file would hold it: table, puck,
// gates, players and the older socket client and server with its debugger.
namespace Host
{
    public static partial class AirhockeyScene
    {
        public static void Build()
        {
        }
    }
}
