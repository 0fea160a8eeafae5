/*
 * View for a track's inner part, bound to TrackInnerMediator, which relays player color changes to
 * ChangeColor.
 */
using TorvoNo.MVC;
using UnityEngine;

public class TrackInnerView : View {
	public GameObject Interactive;

	public TrackInnerView () : base () {
	}

	protected override void InitMediator () {
		BindMediator (typeof(TrackInnerMediator));
	}

	public void ChangeColor (Color color) {
		// An unset Interactive makes the call a no-op rather than an error.
		if (null == Interactive) {
			return;
		}
		Interactive.GetComponent<MeshRenderer> ().material.color = color;
	}
}
