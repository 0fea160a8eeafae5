/*
 * View for a way-end trigger, bound to WayEndTriggerMediator, which relays player color changes to
 * ChangeColor.
 */
using TorvoNo.MVC;
using UnityEngine;

public class WayEndTriggerView : View {
	public GameObject Interactive;

	public WayEndTriggerView () : base () {
	}

	protected override void InitMediator () {
		BindMediator (typeof(WayEndTriggerMediator));
	}

	public void ChangeColor (Color color) {
		// An unset Interactive makes the recolor a no-op.
		if (null == Interactive) {
			return;
		}
		Interactive.GetComponent<MeshRenderer> ().material.color = color;
	}
}
