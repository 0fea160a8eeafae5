/*
 * Ends a run when GameFinish arrives: the mediator asks the view to fade the attached Image to 0.8
 * alpha over two seconds with DOTween, and the Start scene loads once the fade completes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

using TorvoNo;
using TorvoNo.MVC;
using Resdef = TorvoNo.Resdef;

/* ------------------------------ Mediator ------------------------------ */
public class CurtainMediator : Mediator {
    private CurtainView _view;
    
    public CurtainMediator()
    {
    }

  public override void OnInit()
  {
    _view = View as CurtainView;
    if (null == _view) {
      Debug.LogError("view is null");
      return;
    }

    AddListener(GameEvent.GameFinish, OnGameFinish);
  }

  private void OnGameFinish(params object[] param) {
    if (null == _view) {
      return;
    }
    _view.ShowCurtain();
  }
}

/* ------------------------------ View ------------------------------ */
public class CurtainView : View
{
    protected override void InitMediator()
    {
        BindMediator(typeof(CurtainMediator));
    }
  
    protected override void OnAwake()
    {
        base.OnAwake();
    }

  public void ShowCurtain() {
    // Needs an Image on the same GameObject, and the scene change happens only in the tween's
    // completion callback.
    GetComponent<Image>().DOFade(0.8f, 2f).OnComplete(OnShowCurtainFinish);
  }

  private void OnShowCurtainFinish() {
    SceneManager.LoadScene(Resdef.Scene.Type.Start);
  }
}
