/*
 * Keeps a sprite following the scene's KattyInteractiveAgent at a fixed offset and drives its
 * Animator from the agent's movement. Each Update moves the object, sorts it, and then compares
 * the agent's position with the one stored at the end of the previous frame. That comparison picks
 * the facing, the direction floats and the Run flag. A coroutine started in Start picks a random
 * idle variant every three seconds.
 */
using UnityEngine;
using System.Collections;


public class KattySpriteController : MonoBehaviour
{
    [SerializeField]
    private Vector3 offset;

    private SortingObject sortingObject;
    private bool doAnything;

    private Animator animator;

    private SortingObject SortingObject
    {
        get
        {
            if (sortingObject == null)
            {
                sortingObject = GetComponent<SortingObject>();
            }
            return sortingObject;
        }
    }

    /// <summary>
    /// Cached on first use from the first child's Animator, so the object needs a first child that
    /// carries one.
    /// </summary>
    private Animator Animator
    {
        get
        {
            if (animator == null)
            {
                animator = transform.GetChild(0).GetComponent<Animator>();
            }
            return animator;
        }
    }

    private void Start()
    {
        // Seeding lastPosition here makes the first Animate see a zero delta instead of a jump
        // from the origin.
        lastPosition = LocalSingletonBehaviour<KattyInteractiveAgent>.I.transform.position;
        StartCoroutine(AnimatorWorker());
    }

    private void Update()
    {
        transform.position = LocalSingletonBehaviour<KattyInteractiveAgent>.I.transform.position + offset;
        SortingObject.Sort();
        Animate();
        // Stored after Animate so the next frame's delta spans one frame of agent movement;
        // storing it before Animate would make every delta zero.
        lastPosition = LocalSingletonBehaviour<KattyInteractiveAgent>.I.transform.position;
    }

    private Vector3 lastPosition;
    private Vector3 dir;
    private float dirX;
    private float dirZ;
    private readonly Vector3 leftScale = new Vector3(-1, 1, 1);
    private readonly Vector3 rightScale = new Vector3(1, 1, 1);
    private readonly Vector3 correctiveVector = new Vector3(1, 0, 1);

    public void Animate()
    {
        if (doAnything)
            return;
        // Only x and z are taken; dir.y is never assigned here, so it stays 0 and never wins the
        // max in FixedNormalized.
        dir.x = LocalSingletonBehaviour<KattyInteractiveAgent>.I.transform.position.x - lastPosition.x;
        dir.z = LocalSingletonBehaviour<KattyInteractiveAgent>.I.transform.position.z - lastPosition.z;

        dir = FixedNormalized(dir);
        dirX = 0;
        dirZ = 0;
        // After scaling, the larger axis is ±1, so the 0.25 threshold sets the smaller axis only
        // when it is over a quarter of the main one. For example, delta (0.3, 0, 0.1) becomes (1,
        // 0, 0.33) and gives dirX 1 and dirZ 1, while (0.3, 0, 0.05) becomes (1, 0, 0.17) and
        // gives dirZ 0.
        if (dir.x > 0.25f)
        {
            dirX = 1f;
        }
        if (dir.x < -0.25f)
        {
            dirX = -1f;
        }
        if (dir.z > 0.25f)
        {
            dirZ = 1f;
        }
        if (dir.z < -0.25f)
        {
            dirZ = -1;
        }
        // Any dir.x that is not positive selects leftScale, including 0 when standing still or
        // moving straight along z.
        transform.localScale = (dir.x > 0) ? rightScale : leftScale;

        Animator.SetFloat("SpeedX", dirX);
        Animator.SetFloat("SpeedY", dirZ);

        // The Run check uses the size of the scaled delta, so only a still agent (a zero delta)
        // counts as standing.
        if ((dir).magnitude >= 0.1f)
        {
            Animator.SetBool("Run", true);
        }
        else
        {
            Animator.SetBool("Run", false);
        }
    }

    private IEnumerator AnimatorWorker()
    {
        while (true)
        {
            // Random.Range with int arguments excludes the upper bound, so the value is 0, 1 or 2.
            Animator.SetInteger("RandomStand", Random.Range(0, 3));
            yield return new WaitForSeconds(3);
        }
    }

    private float GetMaxValueOfVector3(Vector3 vec)
    {
        // A zero vector gives 0, and the division by it is turned to 0 in FixedNormalized.
        return Mathf.Clamp(Mathf.Max(new[] { Mathf.Abs(vec.x), Mathf.Abs(vec.y), Mathf.Abs(vec.z) }), 0, float.MaxValue);
    }

    /// <summary>
    /// Scales so the largest axis is 1 and keeps the ratios. Example: (4, 0, -2) has max 4
    /// and gives (1, 0, -0.5). (0.02, 0, 0.01) gives (1, 0, 0.5).
    /// </summary>
    private Vector3 FixedNormalized(Vector3 vector)
    {
        float maxVal = GetMaxValueOfVector3(vector);
        Vector3 directionVector = new Vector3(Mathf.Clamp(vector.x / maxVal, -1, 1), Mathf.Clamp(vector.y / maxVal, -1, 1), Mathf.Clamp(vector.z / maxVal, -1, 1));
        // For a zero delta every component is 0/0, which is NaN, and these checks turn it into 0.
        directionVector.x = float.IsInfinity(directionVector.x) || float.IsNaN(directionVector.x) ? 0 : directionVector.x;
        directionVector.y = float.IsInfinity(directionVector.y) || float.IsNaN(directionVector.y) ? 0 : directionVector.y;
        directionVector.z = float.IsInfinity(directionVector.z) || float.IsNaN(directionVector.z) ? 0 : directionVector.z;

        return directionVector;
    }
}
