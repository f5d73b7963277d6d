/*
 * Holds the player's crystals. On Start it initializes ads, shows the splash and banner, and
 * credits reward amounts to the player, then refreshes the menu.
 */
using biscuit.Utils;

namespace biscuit
{
    public class Player
    {
        public int crystals;
    }

    public class GameManager : SingletonMonoBehaviour<GameManager>
    {
        public Player player = new Player();

        void Start()
        {
            AdsManager ads = AdsManager.Instance;
            ads.Init();
            ads.ShowSplash();
            ads.ShowBanner();
            ads.callBackReward = (type, amount) => {
                // The cast truncates, so an amount of 25.9 adds 25.
                player.crystals += (int)amount;
                MenuManager.Instance.UpdateUserInfo(player);
            };
        }

        public static void ValidateIPhoneIAP(string receipt) => StoreKitManager.instance.validateReceiptFinished(Store.Validate(receipt));
    }
}
