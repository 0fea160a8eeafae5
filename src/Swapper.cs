/*
 * Shows one character of a list at a time and cycles through them with an on-screen button. Awake
 * hides all characters and shows the first, so the list needs at least one entry.
 */
using UnityEngine;

public class Swapper : MonoBehaviour {

    public GameObject[] character;

    public int index;

    public Texture btn_tex;


    void Awake()
    {
        foreach (GameObject obj in character)
        {
            obj.SetActive(false);
        }
        character[0].SetActive(true);
    }

    void OnGUI()
    {
        // The 100 by 100 button sits in the top-right corner of the screen.
        if (GUI.Button(new Rect(Screen.width - 100, 0, 100, 100), btn_tex))
        {
            character[index].SetActive(false);
            index++;
            // The modulo wraps around: with 3 characters, index 2 becomes 3 % 3 = 0.
            index = index % character.Length;
            character[index].SetActive(true);
        }
    }
}
