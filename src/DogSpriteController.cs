/*
 * Makes a sprite follow an agent transform every frame, re-sorts it, and drives its Animator from
 * how far the agent moved since the last frame. The x and z movement is scaled so that its largest
 * component is 1. Each axis is then snapped to -1, 0 or 1 for SpeedX and SpeedY, and the sprite is
 * flipped by direction. A separate coroutine picks a random idle variant every two seconds.
 */
using System.Collections;
using UnityEngine;

public class DogSpriteController : MonoBehaviour
{
    [SerializeField]
    private Transform agent;

    [SerializeField]
    private Animator anim;

    private SortingObject sortingObject;

    [SerializeField]
    private float zOffset;

    /// <summary>
    /// Looks up the SortingObject component on first use and caches it.
    /// </summary>
    private SortingObject SortingObject
    {
        get
        {
            if (sortingObject == null)
                sortingObject = GetComponent<SortingObject>();

            return sortingObject;
        }
    }

    private Vector3 lastPosition;
    private Vector3 dir;

    private readonly Vector3 leftScale = new Vector3(-1, 1, 1);
    private readonly Vector3 rightScale = new Vector3(1, 1, 1);
    private readonly Vector3 correctiveVector = new Vector3(1, 0, 1);

    private float dirX;
    private float dirZ;

    private void Start()
    {
        StartCoroutine(ChangeIdleAnim());
        // Seeding lastPosition here makes the first Animate see no movement.
        lastPosition = agent.transform.position;
    }

    private void Update()
    {
        transform.position = agent.transform.position;

        SortingObject.Sort();

        Animate();

        lastPosition = agent.transform.position;
    }

    public void Animate()
    {
        dir.x = agent.transform.position.x - lastPosition.x;
        dir.z = agent.transform.position.z - lastPosition.z;
        // The per-frame delta is divided by its largest component: a delta of (0.3, 0, -0.05)
        // gives (1, 0, -0.17), so dirX 1, dirZ 0.
        dir = FixedNormalized(dir);

        dirX = 0;
        dirZ = 0;
        if (dir.x > 0.25f)
        {
            dirX = 1;
        }
        if (dir.x < -0.25f)
        {
            dirX = -1;
        }
        if (dir.z > 0.25f)
        {
            dirZ = 1;
        }
        if (dir.z < -0.25f)
        {
            dirZ = -1;
        }

        // The threshold is 0.1, not 0, so a dog that is standing still (dir.x 0) faces left, and
        // only clearly rightward movement faces right.
        transform.localScale = dir.x <= 0.1f ? leftScale : rightScale;

        anim.SetFloat("SpeedX", dirX);
        anim.SetFloat("SpeedY", dirZ);

        // Because the vector is scaled, any movement gives a magnitude of at least 1, so Run is on
        // for even a tiny step and off only when the agent did not move.
        if (dir.magnitude >= 0.1f)
        {
            anim.SetBool("Run", true);
        }
        else
        {
            anim.SetBool("Run", false);
        }
    }

    IEnumerator ChangeIdleAnim()
    {
        while (true)
        {
            // Random.Range with integer bounds excludes the upper bound, so RandomIdle is 0, 1 or
            // 2.
            anim.SetInteger("RandomIdle", Random.Range(0, 3));
            yield return new WaitForSeconds(2);
        }
    }

    private float GetMaxValueOfVector3(Vector3 vec)
    {
        // A zero vector gives 0, and the division by it is turned to 0 in FixedNormalized.
        return Mathf.Clamp(Mathf.Max(Mathf.Abs(vec.x), Mathf.Abs(vec.y), Mathf.Abs(vec.z)), 0, float.MaxValue);
    }

    private Vector3 FixedNormalized(Vector3 vector)
    {
        float maxValue = GetMaxValueOfVector3(vector);

        Vector3 directionVector = new Vector3(
                Mathf.Clamp(vector.x / maxValue, -1, 1),
                Mathf.Clamp(vector.y / maxValue, -1, 1),
                Mathf.Clamp(vector.z / maxValue, -1, 1)
            );

        directionVector.x = float.IsInfinity(directionVector.x) || float.IsNaN(directionVector.x) ? 0 : directionVector.x;
        directionVector.y = float.IsInfinity(directionVector.y) || float.IsNaN(directionVector.y) ? 0 : directionVector.y;
        directionVector.z = float.IsInfinity(directionVector.z) || float.IsNaN(directionVector.z) ? 0 : directionVector.z;

        return directionVector;
    }
}
