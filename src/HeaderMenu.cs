/*
 * Gives static access to the single HeaderMenu's server-message object and notification label.
 */
using UnityEngine;
using biscuit.Utils;

namespace biscuit
{
    public class HeaderMenu : SingletonMonoBehaviour<HeaderMenu>
    {
        [SerializeField] GameObject serverMessage;
        [SerializeField] UILabel notification;

        public static void DisplayServerMessage(bool show) => Instance.serverMessage.SetActive(show);

        public static void ShowNotification(string text) => Instance.notification.text = text;
    }
}
