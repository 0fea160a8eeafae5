/*
 * Relays wall events to a WallView: crash, obstacle setup from tapping data, and player color
 * changes. Its OnInit hands one handler per event to AddObjectListener, all only after the view is
 * confirmed to be a WallView. Crashes are delayed rather than handled at once.
 */
using TorvoNo.MVC;
using UnityEngine;

public class WallMediator : Mediator {
	WallView _view;

	public WallMediator () : base () {
	}

	public override void OnInit () {
		_view = View as WallView;
		if (null == _view) {
			Debug.LogError ("view is null");
			return;
		}

		AddObjectListener (WallEvent.Crash, OnWallCrash);
		AddObjectListener (ObstaclesEvent.InitObstracles, OnInitObstracles);
        AddObjectListener(PlayerEvent.ChangeColor, OnChangeColor);
    }

	private void OnWallCrash (params object[] param) {
        // Invoke looks Crash up by its name string, so renaming Crash without changing this text
        // stops the crash; it runs 0.15 seconds later.
        Invoke("Crash", 0.15f);
	}

    private void Crash()
    {
        // The check runs when the delayed call fires, not when the event arrived.
        if(null == _view)
        {
               return;
        }

        _view.Crash();
    }

	private void OnInitObstracles (params object[] param) {
		if (null == _view) {
			return;
		}

		// param[0] must be TappingData, as with the track, or the cast throws.
		TappingData data = (TappingData)param [0];
		_view.InitObstracles (data);
	}

	private void OnChangeColor (params object[] param) {
		if (null == _view) {
			return;
		}

		// param[0] must be a boxed Color for this unboxing to succeed.
		Color color = (Color)param [0];
		_view.ChangeColor (color);
	}
}
