// Stand-in for NGUI's widgets: no drawing; a label prints each text it is given.
using System;
using UnityEngine;

public class UISprite : MonoBehaviour
{
    public Color color;
}

public class UIInput : MonoBehaviour
{
    public string value = "";
}

public class UILabel : MonoBehaviour
{
    public string text
    {
        get;
        set => Console.WriteLine(gameObject.name + ": " + (field = value));
    }
}
