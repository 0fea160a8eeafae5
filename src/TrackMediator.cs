/*
 * Relays obstacle setup to a TrackView. Its OnInit hands OnInitObstracles to AddObjectListener for
 * ObstaclesEvent.InitObstracles, and the handler passes the first parameter on as TappingData.
 */
using TorvoNo.MVC;
using UnityEngine;

public class TrackMediator : Mediator {

	TrackView _view;

	public TrackMediator () : base () {
	}

	public override void OnInit () {
		_view = View as TrackView;
		if (null == _view) {
			Debug.LogError ("_view is null");
			return;
		}

		AddObjectListener (ObstaclesEvent.InitObstracles, OnInitObstracles);
	}

	private void OnInitObstracles (params object[] param) {
		if (null == _view) {
			return;
		}

		// param[0] must hold TappingData; any other type makes the cast throw.
		TappingData data = (TappingData)param [0];
		_view.InitObstracles (data);
	}
}
