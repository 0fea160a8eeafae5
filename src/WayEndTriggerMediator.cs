/*
 * Recolors a way-end trigger when the player changes color. Its OnInit hands OnChangeColor to
 * AddObjectListener for PlayerEvent.ChangeColor only when the view is a WayEndTriggerView.
 */
using TorvoNo.MVC;
using UnityEngine;

public class WayEndTriggerMediator : Mediator {
	WayEndTriggerView _view;

	public WayEndTriggerMediator () : base () {
	}

	public override void OnInit () {
		_view = View as WayEndTriggerView;
		if (null == _view) {
			Debug.LogError ("view is null");
			return;
		}

		AddObjectListener (PlayerEvent.ChangeColor, OnChangeColor);
	}

	private void OnChangeColor (params object[] param) {
		if (null == _view) {
			return;
		}

		// param[0] must be a boxed Color, or the unboxing throws.
		Color color = (Color)param [0];
		_view.ChangeColor (color);
	}
}
