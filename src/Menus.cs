/*
 * Slides menu panels in and out horizontally with DOTween. Start records the main menu's position
 * and derives left and right positions Offset units away, parking the default menu on the right.
 * ShowDefaultMenu and ShowCustomMenu slide the main menu left and the chosen menu in from the
 * right, cross-fading any CanvasGroups. ShowMainMenu reverses whichever was shown last, which is
 * tracked in _currentMenu.
 */
using UnityEngine;
using DG.Tweening;

public class Menus : MonoBehaviour
{

    public GameObject MainMenu;
    public GameObject DefaultMenu;
    public GameObject CustomMenu;

    public float Duration = 0.5f;
    public float Offset = 600;

    Vector3 _initPosition;
    Vector3 _leftPosition;
    Vector3 _rightPosition;
    /// <summary>
    /// Set by the two Show methods; ShowMainMenu does nothing until one of them has run.
    /// </summary>
    GameObject _currentMenu;
    // Use this for initialization
    void Start()
    {
        if (null == MainMenu || null == DefaultMenu)
        {
            Debug.Log("Menu is null");
            return;
        }

        _initPosition = MainMenu.transform.position;
        // With Offset 600 and the main menu at x 400, left is x -200 and right is x 1000.
        _leftPosition = _initPosition - new Vector3(Offset, 0, 0);
        _rightPosition = _initPosition + new Vector3(Offset, 0, 0);

        DefaultMenu.transform.position = _rightPosition;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ShowDefaultMenu()
    {
        if (null == MainMenu || null == DefaultMenu)
        {
            return;
        }
        _currentMenu = DefaultMenu;
        MainMenu.transform.DOMove(_leftPosition, Duration);

        // Snapped to the right first, so the slide starts from there even if an earlier tween left
        // the menu elsewhere.
        DefaultMenu.transform.position = _rightPosition;
        DefaultMenu.transform.DOMove(_initPosition, Duration);
        CanvasGroup mainGroup = MainMenu.GetComponent<CanvasGroup>();
        if (mainGroup != null)
        {
            mainGroup.DOFade(0, Duration);
        }

        CanvasGroup group = DefaultMenu.GetComponent<CanvasGroup>();
        if (group != null)
        {
            group.DOFade(1, Duration);
        }
    }

    public void ShowCustomMenu()
    {
        if (null == MainMenu || null == CustomMenu)
        {
            return;
        }
        _currentMenu = CustomMenu;
        MainMenu.transform.DOMove(_leftPosition, Duration);

        CustomMenu.transform.position = _rightPosition;
        CustomMenu.transform.DOMove(_initPosition, Duration);
        CanvasGroup mainGroup = MainMenu.GetComponent<CanvasGroup>();
        if (mainGroup != null)
        {
            mainGroup.DOFade(0, Duration);
        }

        CanvasGroup group = CustomMenu.GetComponent<CanvasGroup>();
        if (group != null)
        {
            group.DOFade(1, Duration);
        }
    }

    public void ShowMainMenu()
    {
        if (null == MainMenu || null == _currentMenu)
        {
            return;
        }

        // The open menu slides back to the right position while the main menu returns to its
        // start.
        _currentMenu.transform.DOMove(_rightPosition, Duration);
        MainMenu.transform.DOMove(_initPosition, Duration);
        CanvasGroup mainGroup = MainMenu.GetComponent<CanvasGroup>();
        if (mainGroup != null)
        {
            mainGroup.DOFade(1, Duration);
        }

        CanvasGroup group = _currentMenu.GetComponent<CanvasGroup>();
        if (group != null)
        {
            group.DOFade(0, Duration);
        }
    }

    public void Exit()
    {
        TorvoNo.Quit.QuitApp();
    }
}
