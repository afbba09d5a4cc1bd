using Xunit;

namespace Tests
{
    public class HostTests
    {
        [Fact]
        public void GameSceneLoadsAndRunsFrames()
        {
            using (var scene = new Scene())
            {
                scene.Run("wait 1");
                Assert.DoesNotContain(scene.Lines, l => l.StartsWith("Exception") || l.StartsWith("! "));
            }
        }
    }
}
