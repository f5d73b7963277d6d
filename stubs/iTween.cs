// Stand-in for iTween: a tween ends at once, calling "onupdate" once and then "onComplete".
using System;
using System.Collections;
using UnityEngine;

public static class iTween
{
    public static Hashtable Hash(params object[] args)
    {
        Hashtable hash = [];
        for (int i = 0; i < args.Length; i += 2)
            hash[args[i]] = args[i + 1];
        return hash;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        target.transform.localPosition = (Vector3)args["position"];
        (args["onupdate"] as Action<object>)?.Invoke(target.transform.localPosition);
        (args["onComplete"] as Action)?.Invoke();
    }
}
