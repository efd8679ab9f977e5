// Stand-in for the iTween animation add-on. Nothing is animated: MoveTo puts the object at the end position at
// once, then sends the "oncomplete" message to "oncompletetarget" (the moved object when none is given).
using System.Collections;
using UnityEngine;

public class iTween
{
    public enum EaseType
    {
        linear,
    }

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable(args.Length / 2);
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            table[args[i]] = args[i + 1];
        }
        return table;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        if (args.Contains("position"))
        {
            target.transform.position = (Vector3)args["position"];
        }
        string onComplete = args["oncomplete"] as string;
        if (!string.IsNullOrEmpty(onComplete))
        {
            GameObject receiver = args["oncompletetarget"] as GameObject ?? target;
            receiver.SendMessage(onComplete, args["oncompleteparams"], SendMessageOptions.DontRequireReceiver);
        }
    }
}
