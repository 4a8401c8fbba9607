/*
 * A patrolling camera sweeps its yaw back and forth with a looping DOTween sequence. Each frame it
 * tests the player against a flat ring sector in front of it. While the player stays inside, the
 * sweep pauses and a timer grows; once the timer passes totalTimer, the player is sent back
 * through CheckpointManager. Leaving the sector resets the timer and starts one coroutine that
 * resumes the sweep after half a second if the player has not come back. _desiredColor follows
 * these states as green, yellow or red.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

public class CameraDetector : MonoBehaviour
{
    public Transform player;
    public float minRange = 2f;
    public float maxRange = 5f;
    public float coverAngle = 45f;
    public float leftAngle = 45;
    public float rightAngle = -45;

    private bool _active = false;
    private Color _desiredColor = Color.green;

    Sequence _swingSeq;
    Coroutine _resumeCoroutine = null;
    private bool _playerDetectedOnce = false;
    private float _startRotationY;
    void Awake()
    {
        // The authored yaw is saved before Start rotates the transform, so both swing ends are
        // offsets from the original heading.
        _startRotationY = transform.localEulerAngles.y;
    }
    private float _timerInside = 0.0f;
    private float totalTimer = 0.3f;
    public void Start()
    {
        _swingSeq = DOTween.Sequence();
        // Snaps to the left end so the first tween moves toward the right end; with a start yaw of
        // 90 and the defaults, the camera begins at 135 and sweeps to 45.
        transform.localRotation = Quaternion.Euler(0, _startRotationY + leftAngle, 0);

        _swingSeq
            .Append(transform.DOLocalRotate(new Vector3(0, _startRotationY + rightAngle, 0), 2f).SetEase(Ease.OutCubic))
            .AppendInterval(1f)
            .Append(transform.DOLocalRotate(new Vector3(0, _startRotationY + leftAngle, 0), 2f).SetEase(Ease.OutCubic))
            .AppendInterval(1f)
            .SetLoops(-1);
    }

    public bool IsInsideArea(Vector3 point)
    {
        Vector3 dir = point - transform.position;
        // Flattening y means only horizontal distance and angle count, whatever the height
        // difference.
        dir.y = 0f;
        float sqDist = dir.sqrMagnitude;
        if (sqDist < minRange * minRange || sqDist > maxRange * maxRange)
            return false;

        // SignedAngle around up returns -180 to 180, so a coverAngle of 45 accepts 22.5 degrees on
        // either side of forward.
        float angle = Vector3.SignedAngle(transform.forward, dir, transform.up);
        float halfArc = coverAngle * 0.5f;
        return angle >= -halfArc && angle <= halfArc;
    }

    public void Update()
    {
        if (!player) return;
        CheckPositions(player);
    }

    void CheckPositions(Transform playerTransform)
    {
        bool inside = IsInsideArea(playerTransform.position);
        _active = inside;

        if (inside)
        {
            _timerInside += Time.deltaTime;
            _desiredColor = Color.red;
            if (_swingSeq.IsPlaying()) _swingSeq.Pause();
            Debug.Log(_timerInside);
            // With totalTimer 0.3, the player is caught after staying just over 0.3 s in a row;
            // leaving for a single frame sets the timer back to zero.
            if (_timerInside > totalTimer)
            {
                Debug.Log("gotcha");
                SendPlayerToCheckpoint(playerTransform.gameObject);
                _timerInside = 0;
            }
        }
        else
        {
            // The null check keeps at most one resume coroutine pending; it clears itself when it
            // finishes.
            if (!_swingSeq.IsPlaying() && _resumeCoroutine == null) _resumeCoroutine = StartCoroutine(ResumeAfterDelay(0.5f));
            _timerInside = 0;
        }
    }
    void SendPlayerToCheckpoint(GameObject player)
    {
        if (CheckpointManager.instance == null)
        {
            Debug.LogWarning("No hay CheckpointManager en escena");
            return;
        }

        CheckpointManager.instance.RespawnPlayer(player);
    }
    IEnumerator ResumeAfterDelay(float delay)
    {
        _desiredColor = Color.yellow;
        yield return new WaitForSeconds(delay);
        // CheckPositions rewrites _active every frame, so this reads whether the player is inside
        // when the delay ends.
        if (!_active)
        {
            _desiredColor = Color.green;
            _swingSeq.Play();
        } else {
            _desiredColor = Color.red;
        }
        _resumeCoroutine = null;
    }

}
