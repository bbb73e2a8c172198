/*
 * The playable ball. Awake caches components, creates a hidden effect child and attaches collision
 * sounds, and Start records the resting pose. Play turns the sphere from a kinematic trigger into
 * a physics body, with the gravity sign and speed-up force taken from flags that other objects set
 * through the Give methods. Reset reverses this and tweens the sphere home. The two observables
 * report a ball that has left the screen or stopped for three seconds.
 */
using System;
using DG.Tweening;
using UniRx;
using UniRx.Triggers;
using UnityEngine;

public class Sphere : MonoBehaviour, IPlayable
{
    public GameObject effectPrefab;

    private Transform cachedTransform;
    private Rigidbody2D cachedRigidbody;

    private Vector3 originalPosition;
    private Vector3 originalLocalEulerAngles;

    public bool IsAwakening
    {
        get;
        private set;
    }

    /// <summary>
    /// Gates ObserveStationary so a sphere resting before play never counts as stopped.
    /// </summary>
    private bool playing;
    private bool isGravityUpsideDown; // 上昇しながら進む
    private bool isSpeedup;

    private GameObject effect;

    /// <summary>
    /// Observe any times sphere goes outside screen
    /// </summary>
    public IObservable<Unit> ObserveOutOfScreen()
    {
        // Emits once after the sphere stays off screen for a full 3 seconds. Coming back on screen
        // switches to Never, which drops the running timer, and a later exit subscribes the cold
        // timer afresh. Take(1) completes the sequence after the first emission.
        var timer = Observable.Timer(TimeSpan.FromSeconds(3)).AsUnitObservable();
        return this.UpdateAsObservable()
            .Select(_ => IsInScreen())                 // IObservable<bool>, whether sphere is in screen or not
            .DistinctUntilChanged()                    // IObservable<bool>
            .Select(inScreen => !inScreen ? timer      // IObservable<IObservable<Unit>>
                                          : Observable.Never<Unit>())
            .Switch()                                  // IObservable<Unit>
            .Take(1);
    }

    /// <summary>
    /// Observe any times sphere stops
    /// </summary>
    public IObservable<Unit> ObserveStationary()
    {
        var timer = Observable.Timer(TimeSpan.FromSeconds(3)).AsUnitObservable();
        return this.UpdateAsObservable()                 // IObservable<Unit>
            .Where(_ => playing)                         // IObservable<Unit>
            .Select(_ => cachedRigidbody.velocity.sqrMagnitude <= 0.1f * 0.1f) // IObservable<bool>, whether rigidbody is slow or not
            .DistinctUntilChanged()                    // IObservable<bool>
            .Select(slow => slow ? timer               // IObservable<IObservable<Unit>>
                                 : Observable.Never<Unit>())
            .Switch()                                  // IObservable<Unit>
            .Take(1);
    }

    public void Play()
    {
        playing = true;
        GetComponent<CircleCollider2D>().isTrigger = false;
        // The gravity sign comes from the flag, so a flip applied before play carries into the
        // run.
        cachedRigidbody.gravityScale = isGravityUpsideDown ? -1.0f : 1.0f;
        cachedRigidbody.isKinematic = false;

        // isSpeedup is not cleared by Reset, so once given, the extra force is reapplied on every
        // later Play.
        if (isSpeedup)
        {
            SpeedUp();
        }

        if (effectPrefab == null)
        {
            return;
        }

        effect.SetActive(true);
    }

    public void Reset()
    {
        playing = false;

        effect.SetActive(false);

        GetComponent<CircleCollider2D>().isTrigger = true;

        // Kinematic with zero velocity holds the sphere still while the return tween moves it.
        cachedRigidbody.isKinematic = true;
        cachedRigidbody.velocity = Vector3.zero;
        cachedRigidbody.angularVelocity = 0;

        // Reset always restores normal gravity and turns off the extra force, but leaves
        // IsAwakening and isSpeedup as they are.
        isGravityUpsideDown = false;
        var cForce = GetComponent<ConstantForce2D>();
        if (cForce != null)
        {
            cForce.enabled = false;
        }
        
        MoveToOriginalPosition();
    }

    public void GiveGravityEffect()
    {
        // This toggles, so two flips cancel out. The new sign goes to the rigidbody at once, even
        // mid-run.
        isGravityUpsideDown = !isGravityUpsideDown;
        cachedRigidbody.gravityScale = isGravityUpsideDown ? -1 : 1;
    }

    public void GiveSpeedEffect()
    {
        isSpeedup = true;
        SpeedUp();
    }

    public void GiveAwakeningEffect()
    {
        // Only Start sets this back to false.
        IsAwakening = true;
    }

    private void Awake()
    {
        cachedTransform = transform;
        cachedRigidbody = GetComponent<Rigidbody2D>();

        effect = CreateEffect();
        effect.SetActive(false);
        
        // The default clip is loaded once. The metal and prickle clips are loaded per sound,
        // chosen by checking for a FixedBar in the hit collider's parents first and then a
        // Prickle.
        var defaultClip = Resources.Load<AudioClip>("SEs/ball");

        var audio = gameObject.AddComponent<AudioSource>();
        HitSoundUtility.Apply(audio, c =>
        {
            if (c.collider.GetComponentInParent<FixedBar>()) { return Resources.Load<AudioClip>("SEs/metal"); }
            if (c.collider.GetComponentInParent<Prickle>()) { return Resources.Load<AudioClip>("SEs/toge"); }
            return defaultClip;
        })
        .AddTo(gameObject);

        // Sorting orders 100 and 101 draw the child named InnerSphere, which must exist, above the
        // outer sprite.
        GetComponent<SpriteRenderer>().sortingOrder = 100;
        cachedTransform.Find("InnerSphere").GetComponent<SpriteRenderer>().sortingOrder = 101;
    }

    private void Start()
    {
        IsAwakening = false;
        // Start runs after Awake, so this records the pose the sphere has when the scene begins;
        // Reset tweens back to it.
        originalPosition = cachedTransform.position;
        originalLocalEulerAngles = cachedTransform.localEulerAngles;
    }

    private bool IsInScreen()
    {
        var mainCamera = Camera.main;
        // The position is moved into camera space and tested against the orthographic half
        // extents. For example, orthographicSize 5 on a 1920x1080 screen gives halfWidth
        // 5*1920/1080, about 8.89.
        var posByCameraSpace = mainCamera.worldToCameraMatrix.MultiplyPoint(cachedTransform.position);

        var halfHeight = mainCamera.orthographicSize;
        var halfWidth = (halfHeight * Screen.width) / Screen.height;

        return (posByCameraSpace.x >= -halfWidth && posByCameraSpace.x <= halfWidth)
            && (posByCameraSpace.y >= -halfHeight && posByCameraSpace.y <= halfHeight);
    }

    private void SpeedUp()
    {
        var cForce = GetComponent<ConstantForce2D>();
        if (cForce != null)
        {
            cForce.enabled = true;

            // The force points the same way as gravity: (0,-2) normally and (0,2) when upside
            // down, adding to the pull.
            cForce.force = isGravityUpsideDown ? new Vector2(0.0f, 2.0f) : new Vector2(0, -2.0f);
        }
    }

    private GameObject CreateEffect()
    {
        var obj = Instantiate(effectPrefab);

        // Passing false keeps the prefab's local transform, so the effect sits relative to the
        // sphere.
        obj.transform.SetParent(transform, false);

        return obj;
    }

    private void MoveToOriginalPosition()
    {
        var collider = GetComponent<CircleCollider2D>();
        // The collider is off during the 0.5 s move and rotation, which run together through Join,
        // and OnComplete turns it back on.
        collider.enabled = false;

        var seq = DOTween.Sequence();

        seq.Append(transform.DOMove(originalPosition, 0.5f)
            .SetEase(Ease.OutCubic));

        seq.Join(transform.DORotate(originalLocalEulerAngles, 0.5f)
            .SetEase(Ease.OutCubic));

        seq.OnComplete(() =>
        {
            collider.enabled = true;
        });

        seq.Play();
    }
}
