/*
 * Drives the main camera in two layers. The wrapper glides toward a target point on the ground
 * plane, and the camera's local height and distance ease toward _highPos, set from the army range.
 * SetEndPos instead tweens to a fixed low view and calls a callback when the tween ends.
 */
using DG.Tweening;
using UnityEngine;

public class MainCamController : MonoBehaviour
{
    private readonly float DEFAULT_Y = 15;
    private readonly float DEFAULT_ANGLE = 55;
    readonly float SPEED = .5f;
    readonly float SPEED_H = .2f;

    private Vector3 _targetPos;
    private Vector3 _highPos;
    public Transform wrapper;
    private bool IsEndMode;

    private void Start()
    {
        var rot = transform.rotation.eulerAngles;
        // Pitches the camera down by 55 degrees, the angle CalcZByAngleAndY assumes.
        rot.x = DEFAULT_ANGLE;
        transform.rotation = Quaternion.Euler(rot);
    }

    public void SetTargetPos(Vector3 targetPos)
    {
        _targetPos = targetPos;
        IsEndMode = false;
    }

    private static Vector3 tmpPos;
    private static Vector3 tmpDelta;

    private void Update()
    {
        tmpPos = wrapper.position;
        tmpDelta = _targetPos - tmpPos;
        // Moves half of the remaining x/z gap each frame, so the speed depends on frame rate: a
        // gap of 10 becomes 5, then 2.5, and so on.
        tmpPos.x += tmpDelta.x * SPEED;
        tmpPos.z += tmpDelta.z * SPEED;
        wrapper.position = tmpPos;
        // In end mode the per-frame easing stops, so it does not fight the DOTween move.
        if (!IsEndMode)
        {
            tmpPos = transform.localPosition;
            tmpDelta = _highPos - tmpPos;
            tmpPos.z += tmpDelta.z * SPEED_H;
            tmpPos.y += tmpDelta.y * SPEED_H;
            transform.localPosition = tmpPos;
        }
    }

    /**
     * 设置了视野范围
     */
    public void SetArmyRange(float armyRange)
    {
        // An army range of 5 gives y = 20 and z = -20 / tan(55°), about -14.0.
        float newY = DEFAULT_Y + armyRange;
        _highPos = new Vector3(0, newY, CalcZByAngleAndY(DEFAULT_ANGLE, newY));
    }

    public void SetBeginPos()
    {
        _highPos = new Vector3(0, DEFAULT_Y, CalcZByAngleAndY(DEFAULT_ANGLE, DEFAULT_Y));
        IsEndMode = false;
    }

    private System.Action SlowMotionCb;

    public void SetEndPos(System.Action callback)
    {
        // SetTargetPos and SetBeginPos turn end mode off again.
        IsEndMode = true;
        _highPos = new Vector3(0, 8, CalcZByAngleAndY(DEFAULT_ANGLE, 8));
        transform.DOLocalMove(_highPos, 2)
            .OnComplete(OnComplete)
            ;
        SlowMotionCb = callback;
    }

    private void OnComplete()
    {
        SlowMotionCb.Invoke();
    }

    private float CalcZByAngleAndY(float angle, float y)
    {
        // For a camera pitched down by angle degrees, its view centre meets the ground
        // y/tan(angle) ahead, so z is that distance behind the wrapper.
        return -y / Mathf.Tan(angle * Mathf.Deg2Rad);
    }
}
