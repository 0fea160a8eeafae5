/*
 * Relays a wall crash to another object. Its bound WallGoodTriggerMediator calls Crash, which
 * sends WallEvent.Crash on to the object in GO through DispatchObject.
 */
using TorvoNo.MVC;
using UnityEngine;

public class WallGoodTriggerView : View {
	public GameObject GO;

	public WallGoodTriggerView () {
	}

	protected override void OnStart () {
		base.OnStart ();
	}

	protected override void OnUpdate () {
		base.OnUpdate ();
	}

	protected override void InitMediator () {
		BindMediator (typeof(WallGoodTriggerMediator));
	}

	public void Crash () {
		// GO is set in the scene, not in code, so it is logged and skipped when unset.
		if (null == GO) {
			Debug.LogError ("go is null");
			return;
		}

		DispatchObject (GO, WallEvent.Crash);
	}
}
