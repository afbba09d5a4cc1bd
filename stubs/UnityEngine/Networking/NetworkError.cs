// Stand-in for the engine's NetworkError: the error byte NetworkTransport calls give back, with
// the engine's values.
namespace UnityEngine.Networking
{
    public enum NetworkError
    {
        Ok,
        WrongHost,
        WrongConnection,
        WrongChannel,
        NoResources,
        BadMessage,
        Timeout,
        MessageToLong,
        WrongOperation,
        DNSFailure = 11
    }
}
