// Stand-in for the third-party tween library: only the rotation shake the scripts call.
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// A rotation shake running on its target: random angles up to x/y/z degrees, fading out over
/// "time" seconds of scaled time, then the original localRotation is put back and the component
/// removes itself.
/// </summary>
public class iTween : MonoBehaviour
{
    Quaternion original;
    float x, y, z;
    float duration;
    float elapsed;

    /// <summary>Builds a table from key, value pairs.</summary>
    public static Hashtable Hash(params object[] args)
    {
        var table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
            table[args[i]] = args[i + 1];
        return table;
    }

    /// <summary>Shakes the target's rotation; a shake already running there restarts with the new values.</summary>
    public static void ShakeRotation(GameObject target, Hashtable args)
    {
        iTween shake = target.GetComponent<iTween>();
        if (shake == null || !shake.enabled)
        {
            shake = target.AddComponent<iTween>();
            shake.original = target.transform.localRotation;
        }
        shake.x = Number(args, "x");
        shake.y = Number(args, "y");
        shake.z = Number(args, "z");
        shake.duration = Number(args, "time");
        shake.elapsed = 0f;
    }

    static float Number(Hashtable args, string key)
    {
        return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : 0f;
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        if (elapsed >= duration)
        {
            transform.localRotation = original;
            enabled = false;
            Destroy(this);
            return;
        }
        float left = 1f - elapsed / duration;
        transform.localRotation = original * Quaternion.Euler(
            UnityEngine.Random.Range(-x, x) * left,
            UnityEngine.Random.Range(-y, y) * left,
            UnityEngine.Random.Range(-z, z) * left);
    }
}
