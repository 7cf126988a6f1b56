/*
 * Sets up a minimal playground session. Staging ties the local player to the main player and
 * creates a PlaygroundController with movement turned off, and loading adds nothing to the base
 * behaviour.
 */
namespace ME.Entity
{
    public class PlaygroundSession : Session
    {
        public PlaygroundSession()
        {
        }

        public override string GetRootGUI()
        {
            return "playground";
        }

        public override void OnSceneStaging()
        {
            base.OnSceneStaging();

            _localPlayer.SetPrototype(PlayerManager.mainPlayer);
            // create the session controller
            var controller = CreateController<PlaygroundController>();
            controller.enableMove = false;
        }

        public override void OnSceneLoaded()
        {
            base.OnSceneLoaded();
        }
    }
}
