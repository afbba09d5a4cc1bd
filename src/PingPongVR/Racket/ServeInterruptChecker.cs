/*
 * Wraps a PlayerServeMaker to pause and resume a serve. TryInterruptServe stops a serve in
 * progress and records whether it did, and TryRemakeServe starts a fresh serve only if that record
 * is set.
 */
namespace Ru.Mirefen.PingPongVR.Racket
{
    public class ServeInterruptChecker
    {
        private PlayerServeMaker serveMaker;
        private bool isServeInterrupted = false;

        public ServeInterruptChecker(PlayerServeMaker playerServeMaker)
        {
            this.serveMaker = playerServeMaker;
        }

        public void TryRemakeServe()
        {
            if (isServeInterrupted)
            {
                serveMaker.MakeServe();
            }
        }

        public void TryInterruptServe()
        {
            // Each call overwrites the flag with its own outcome. TryRemakeServe reads the flag
            // but does not clear it.
            isServeInterrupted = CheckAndInterruptServe();
        }

        private bool CheckAndInterruptServe()
        {
            if (!serveMaker.IsServing)
            {
                return false;
            }

            serveMaker.InterruptServe();

            return true;
        }
    }
}
