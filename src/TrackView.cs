/*
 * Lays out a track obstacle from tapping data: the root, the Track body, a GoodTrigger at the
 * start and an EndTrigger past the end. On awake it caches GameSceneObjects from the
 * "SceneObjects" tagged object, whose Runway becomes the parent after placement. The layout steps
 * run in a fixed order because the end trigger is computed from the track's final position and
 * scale.
 */
using TorvoNo.MVC;
using UnityEngine;

public class TrackView : View {
	public GameObject Track;
	public GameObject GoodTrigger;
	public GameObject EndTrigger;
	public GameObject Interactive;

	private GameSceneObjects _gameSceneObjects;

	public float Offset = 1f;

	public TrackView () : base () {
	}

	protected override void InitMediator () {
		BindMediator (typeof(TrackMediator));
	}

	protected override void OnAwake () {
		Init ();
	}

	private void Init () {
		GameObject go = GameObject.FindWithTag ("SceneObjects");
		if (null == go) {
			Debug.LogError ("go is null");
			return;
		}

		_gameSceneObjects = go.GetComponent<GameSceneObjects> ();
		if (null == _gameSceneObjects) {
			Debug.LogError ("GameSceneObjects is null");
			return;
		}
	}

	public void InitObstracles (TappingData data) {
		// Interactive is optional, but these three objects are needed for the layout.
		if (null == Track || null == GoodTrigger || null == EndTrigger) {
			Debug.LogError ("track is null");
			return;
		}

		// Example: Distance 10, Size 6, Offset 1 give x = 10 + 3 + 1 = 14, with the root at height
		// 2 * Y + 0.75.
		float x = data.Distance + data.Size / 2 + Offset;
		transform.position = new Vector3 (x, 2 * data.Y + 0.75f, 0);

		// Only x is written, in world space, after the root has moved, so moving the root later
		// cannot shift these children.
		Track.transform.position = new Vector3 (x, Track.transform.position.y, Track.transform.position.z);
		// Track's length is Size - 1 in local x scale: Size 6 gives 5.
		Track.transform.localScale = new Vector3 (data.Size - 1, Track.transform.localScale.y, Track.transform.localScale.z);

		x = data.Distance;
		GoodTrigger.transform.position = new Vector3 (x, GoodTrigger.transform.position.y, GoodTrigger.transform.position.z);

		// Treats local x scale as the track's length: 14 + 5 / 2 + 1 = 17.5, so this must run
		// after Track's position and scale are set.
		x = Track.transform.position.x + Track.transform.localScale.x / 2 + Offset;
		EndTrigger.transform.position = new Vector3 (x, EndTrigger.transform.position.y, EndTrigger.transform.position.z);

		if (null != Interactive) {
			Color color = TorvoNo.Resdef.Color.Green;
			// The track's green is scaled by SetHdrIntensity with 0.5, unlike spheres and walls,
			// which take plain green.
			TorvoNo.Resdef.Color.SetHdrIntensity (ref color, 0.5f);
			Interactive.GetComponent<MeshRenderer> ().material.color = color;
		}

		// Parenting keeps the world positions set above and needs Init to have found
		// GameSceneObjects.
		transform.parent = _gameSceneObjects.Runway.transform;
	}
}
