/*
 * On start, plays a random animation on this object's Animator, using an animation id from a fixed
 * list and one numbered emotion trigger.
 */
using UnityEngine;

public class RandomEmotion : MonoBehaviour {

    Animator animator;
	// Use this for initialization
	void Start () {
        animator = GetComponent<Animator>();
        RandomAnimation();
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    void RandomAnimation()
    {
        if (animator!= null)
        {
            int[] animations = {2, 6, 15, 16, 17, 18, 19, 20};
            int ran = Random.Range(0, animations.Length);
            // Integer Random.Range excludes the upper bound, so this yields emo1 through emo9.
            string emotion = "emo" + Random.Range(1, 10);
            animator.SetInteger("animation", animations[ran]);
            animator.SetTrigger(emotion);
        }
    }
}
