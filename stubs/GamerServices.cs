// Stand-in for XNA's Microsoft.Xna.Framework.GamerServices, which MonoGame no longer ships.
// The sign-in service is not rebuilt: nobody is ever signed in, so no gamer can buy content.
namespace Microsoft.Xna.Framework.GamerServices
{
    public class GamerPrivileges
    {
        public bool AllowPurchaseContent { get { return false; } }
    }

    public class SignedInGamer
    {
        public bool IsSignedInToLive { get { return false; } }
        public GamerPrivileges Privileges { get { return new GamerPrivileges(); } }
    }

    public class SignedInGamerCollection
    {
        /// <summary>
        /// No gamer is signed in on any controller.
        /// </summary>
        public SignedInGamer this[PlayerIndex index] { get { return null; } }
    }

    public static class Gamer
    {
        public static SignedInGamerCollection SignedInGamers { get; } = new SignedInGamerCollection();
    }
}
