/*
 * Passes wall crash events to a WallGoodTriggerView. On start it checks the view type and only
 * then hands OnWallCrash to AddObjectListener for WallEvent.Crash.
 */
using TorvoNo.MVC;
using UnityEngine;

public class WallGoodTriggerMediator : Mediator {
	private WallGoodTriggerView _view;

	public WallGoodTriggerMediator () : base () {
	}

	protected override void OnStart () {
		Init ();
	}

	protected override void OnUpdate () {
		base.OnUpdate ();
	}

	private void Init () {
		_view = View as WallGoodTriggerView;
		if (null == _view) {
			Debug.LogError ("view is null");
			return;
		}

		AddObjectListener (WallEvent.Crash, OnWallCrash);
	}

	/// <summary>
	/// A null _view means Init failed, so the event is dropped.
	/// </summary>
	private void OnWallCrash (params object[] param) {
		if (null == _view) {
			return;
		}
		
		_view.Crash ();
	}
}
