// Stand-in for the engine's GlobalConfig and ReactorModel: the transport-wide settings the code
// passes to NetworkTransport.Init. They are only held; the stand-in's timer keeps its own pace.
namespace UnityEngine.Networking
{
    public enum ReactorModel
    {
        FixRateReactor
    }

    public class GlobalConfig
    {
        public ReactorModel ReactorModel { get; set; }

        public uint ThreadAwakeTimeout { get; set; }
    }
}
