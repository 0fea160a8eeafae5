/*
 * Holds two public string constants used as player animation parameter keys.
 */
using UnityEngine;
using DG.Tweening;
public class PlayerAnimation
{
    public const string AnimationParam = "animation";
    public const string SmailParam = "emo1";
}
