// Stand-in for Microsoft.Xna.Framework.GamerServices, the Xbox Live sign-in and marketplace
// services that MonoGame does not have. It is not rebuilt: only the members OptionsMenuScreen
// calls are here. Nobody is ever signed in, the game always counts as an unpaid trial, and the
// marketplace is never shown.

namespace Microsoft.Xna.Framework.GamerServices
{
    public static class Guide
    {
        /// <summary>Unpaid: there is no store to buy the full game from.</summary>
        public static bool IsTrialMode
        {
            get { return true; }
        }

        /// <summary>There is no marketplace to open.</summary>
        public static void ShowMarketplace(PlayerIndex player)
        {
        }
    }

    public class GamerPrivileges
    {
        public bool AllowPurchaseContent
        {
            get { return false; }
        }
    }

    public class Gamer
    {
        public static SignedInGamerCollection SignedInGamers { get; } = new SignedInGamerCollection();
    }

    public class SignedInGamer : Gamer
    {
        public GamerPrivileges Privileges { get; } = new GamerPrivileges();
    }

    public class SignedInGamerCollection
    {
        /// <summary>Nobody signs in here, so every controller answers null.</summary>
        public SignedInGamer this[PlayerIndex index]
        {
            get { return null; }
        }
    }
}
