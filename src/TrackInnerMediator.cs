/*
 * Recolors a track's inner part when the player changes color. Its OnInit hands OnChangeColor to
 * AddObjectListener for PlayerEvent.ChangeColor only when the view is a TrackInnerView.
 */
using TorvoNo.MVC;
using UnityEngine;

public class TrackInnerMediator : Mediator {
	TrackInnerView _view;

	public TrackInnerMediator () : base () {
	}

	public override void OnInit () {
		_view = View as TrackInnerView;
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

		// Unboxing requires param[0] to be exactly a Color, or InvalidCastException is thrown.
		Color color = (Color)param [0];
		_view.ChangeColor (color);
	}
}
