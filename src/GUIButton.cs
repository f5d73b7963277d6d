/*
 * Turns an OnClick message into a call of onClick, if one is set.
 */
using System;
using UnityEngine;

public class GUIButton : MonoBehaviour
{
    public Action onClick;

    void OnClick() => onClick?.Invoke();
}
