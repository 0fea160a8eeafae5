/*
 * Slots holding references to the game scene's key objects, such as the moving target, camera
 * positions, particles, runway and obstacles.
 */
using UnityEngine;

public class GameSceneObjects : MonoBehaviour {
    public GameObject MovingTarget;
    public GameObject Equalizer;
    public GameObject CameraPosAhead1;
    public GameObject CameraPosAhead2;
    public GameObject CameraPosBeside;
    public GameObject MainCamera;
    public GameObject StarParticle2;
    public GameObject StarParticle3;
    public GameObject Logic;
    public GameObject SphereEmission;
    public GameObject Runway;
    public GameObject Obstacles;
}
