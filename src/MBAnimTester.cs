/*
 * When the inspector anim index or loop flag changes, replays that clip on every child MBAnimator.
 * The cached copies stop it from replaying every frame.
 */
using UnityEngine;

public class MBAnimTester : MonoBehaviour {

    [Range(0, 3)]
    public int anim;
    private int _curAnim;

    public bool isLoop = true;
    private bool _isLoop;

    void Update() {
        if (_curAnim != anim || _isLoop != isLoop) {
            var animators = GetComponentsInChildren<MBAnimator>();
            foreach (var animator in animators) {
                animator.PlayAnim(anim, isLoop);
            }

            _curAnim = anim;
            _isLoop = isLoop;
        }
    }
}
