/*
 * On Start, wires the shop, remove-ads and video buttons to their managers, and shows the crystal
 * count in a label.
 */
using UnityEngine;
using biscuit.Utils;

namespace biscuit
{
    public class MenuManager : SingletonMonoBehaviour<MenuManager>
    {
        [SerializeField] UILabel crystals;
        [SerializeField] GUIButton btShop;
        [SerializeField] GUIButton btRemoveAds;
        [SerializeField] GUIButton btVideo;

        void Start()
        {
            btShop.onClick = () => StoreKitManager.Show(null);
            btRemoveAds.onClick = () => SubIAPManager.Instance.Show();
            btVideo.onClick = () => AdsManager.Instance.ShowRewardVideo();
        }

        /// <summary>
        /// GameManager's reward callback calls this after each credit.
        /// </summary>
        public void UpdateUserInfo(Player player) => crystals.text = player.crystals.ToString();
    }
}
