/*
 * Forwards animation parameters to every Animator in the animators array from a single text
 * argument, so one call can drive several animators at once. SetFloat, SetInt, SetBool and
 * SetTrigger each split the text into a key and a value, parse the value, log it, then apply it to
 * each animator in array order. SwapVisibility is unrelated to the animators and only flips an
 * object's active flag.
 */
using UnityEngine;

public class AnimatorController : MonoBehaviour {

    public Animator[] animators;

    /// <summary>
    /// Flips the object's own activeSelf flag, so an object under an inactive parent is still
    /// toggled but stays hidden.
    /// </summary>
    public void SwapVisibility(GameObject obj)
    {
        obj.SetActive(!obj.activeSelf);
    }

    public void SetFloat(string parameter = "key,value")
    {
        char[] separators = { ',', ';' };
        // Either separator works: "Speed,1.5" and "Speed;1.5" both give key Speed and value 1.5.
        // Parts past the second are ignored, and without any separator param[1] throws before any
        // animator changes.
        string[] param = parameter.Split(separators);
        string key = param[0];
        // The number always takes a dot as its decimal mark, whatever the device's culture; a
        // decimal comma would be split off as a separator.
        float value = (float)System.Convert.ToDouble(param[1], System.Globalization.CultureInfo.InvariantCulture);

        Debug.Log(key + " " + value);

        foreach (Animator animator in animators)
        {
            animator.SetFloat(key, value);
        }
    }

    public void SetInt(string parameter = "key,value")
    {
        char[] separators = { ',', ';' };
        string[] param = parameter.Split(separators);
        string key = param[0];
        int value = System.Convert.ToInt32(param[1]);

        Debug.Log(key + " " + value);

        foreach (Animator animator in animators)
        {
            animator.SetInteger(key, value);
        }
    }

    public void SetBool(string parameter = "key,value")
    {
        char[] separators = { ',', ';' };
        string[] param = parameter.Split(separators);
        string key = param[0];
        // Convert.ToBoolean accepts only "true" or "false" in any letter case; "1" or "yes" throws
        // FormatException.
        bool value = System.Convert.ToBoolean(param[1]);

        Debug.Log(key + " " + value);

        foreach (Animator animator in animators)
        {
            animator.SetBool(key, value);
        }
    }

    public void SetTrigger(string parameter = "key,value")
    {
        char[] separators = { ',', ';' };
        string[] param = parameter.Split(separators);
        // Only the key is read, so a bare "Jump" with no separator is enough here.
        string key = param[0];

        Debug.Log(key);

        foreach (Animator animator in animators)
        {
            animator.SetTrigger(key);
        }
    }
}
