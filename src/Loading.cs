/*
 * Loops a fade on this object's UI Text, starting with a fade out. Each 1.5-second tween
 * alternates between transparent and opaque, and its completion starts the next one.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class Loading : MonoBehaviour {

    bool _show;
	// Use this for initialization
	void Start () {
        StartFade();

    }
	
	// Update is called once per frame
	void Update () {
	
	}

    void StartFade()
    {
        if (_show)
        {
            GetComponent<Text>().DOFade(1, 1.5f).OnComplete(OnFadeComplete); 
        } else
        {
            GetComponent<Text>().DOFade(0, 1.5f).OnComplete(OnFadeComplete);
        }
        _show = !_show;
    }

    void OnFadeComplete()
    {
        StartFade();
    }
}
