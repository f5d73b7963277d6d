/*
 * A popup prefab, created once through PrefabSingleton, that fills its title and message and keeps
 * the OK action. Clicking OK hides the box, then runs that action.
 */
using System;
using UnityEngine;
using biscuit.Utils;

[Prefab("GUI/MessageBox")]
public class MessageBox : PrefabSingleton<MessageBox>
{
    public enum MessageType { OK }

    [SerializeField] UILabel title;
    [SerializeField] UILabel message;
    [SerializeField] GUIButton btOK;
    private Action onOK;

    void Awake()
    {
        btOK.onClick = () => {
            gameObject.SetActive(false);
            onOK?.Invoke();
        };
    }

    public static void Show(MessageType type, string title, string message, Action onOK, Action onCancel, Action onClose)
    {
        MessageBox box = Instance;
        box.title.text = title;
        box.message.text = message;
        box.onOK = onOK;
        box.Show();
    }
}
