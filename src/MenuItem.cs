/*
 * One entry in a file list: SetFile picks a folder or file icon, sets the label and replaces the
 * button's click handler.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TorvoNo.Resdef;

public class MenuItem : MonoBehaviour {
    public Image Image;
    public Text Text;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void SetFile(MenuItemType type, string text, UnityAction action)
    {
        // Only Image and the text argument are checked here; both sprites must also load from
        // Resources, or the item is left unchanged.
        if (null == Image || text == null)
        {
            Debug.LogError("image or text is null");
            return;
        }

        Sprite folder = Resources.Load<Sprite>(Sprits.GetPath(Sprits.Type.Folder));
        if (null == folder)
        {
            Debug.LogError("folder sprite is null");
            return;
        }
        Sprite file = Resources.Load<Sprite>(Sprits.GetPath(Sprits.Type.File));
        if (null == file)
        {
            Debug.LogError("file sprite is null");
            return;
        }

        if (type == MenuItemType.Folder)
        {
            Image.sprite = folder;
        } else
        {
            Image.sprite = file;
        }
        Text.text = text;
        // Clearing first keeps a reused item from also firing handlers from an earlier SetFile
        // call.
        GetComponent<Button>().onClick.RemoveAllListeners();
        GetComponent<Button>().onClick.AddListener(action);
    }
}
