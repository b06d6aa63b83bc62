// A small working replacement for iTween (global namespace): MoveBy moves an object by x, y over time
// after a delay, linearly, back and forth (pingPong), for as long as the object lives.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    float x, y, time, delay, elapsed;
    Vector3 from;

    public static Hashtable Hash(params object[] args)
    {
        var hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            hash[args[i]] = args[i + 1];
        }
        return hash;
    }

    public static void MoveBy(GameObject target, Hashtable args)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.x = Convert.ToSingle(args["x"] ?? 0);
        tween.y = Convert.ToSingle(args["y"] ?? 0);
        tween.time = Convert.ToSingle(args["time"] ?? 1);
        tween.delay = Convert.ToSingle(args["delay"] ?? 0);
        tween.from = target.transform.position;
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        if (elapsed >= delay)
        {
            float k = Mathf.PingPong((elapsed - delay) / time, 1);
            transform.position = new Vector3(from.x + x * k, from.y + y * k, from.z);
        }
    }
}
