/*
 * Hides a star particle effect once the moving target starts running. On start it hands
 * OnMovingTypeChange to AddObjectListener for MovingTypeChange events.
 */
using TorvoNo.MVC;
using UnityEngine;

public class StarParticleMediator : Mediator {
	private StarParticleView _view;

	public StarParticleMediator () : base () {
	}

	protected override void OnStart () {
		Init ();
	}

	protected override void OnUpdate () {
		base.OnUpdate ();
	}

	private void Init () {
		AddObjectListener (MovingTargetViewEvent.MovingTypeChange, OnMovingTypeChange);
	}

	private void OnMovingTypeChange (params object[] param) {
		// param[0] must be a boxed MovingType, otherwise the cast throws.
		MovingType type = (MovingType)param [0];
		// Only Run hides the effect; every other movement type is ignored, and nothing shows it
		// again.
		if (type == MovingType.Run) {
			_view = View as StarParticleView;
			if (null != _view) {
				_view.Disable ();
			}
		}
	}
}
