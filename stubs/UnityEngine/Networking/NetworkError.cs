// Stand-in for the engine's NetworkError: the error byte NetworkTransport calls give back, with
// the cases the stand-in reports.
namespace UnityEngine.Networking
{
    public enum NetworkError
    {
        Ok,
        WrongHost,
        WrongConnection,
        WrongChannel,
        NoResources,
        Timeout,
        MessageToLong,
        WrongOperation,
        DNSFailure
    }
}
