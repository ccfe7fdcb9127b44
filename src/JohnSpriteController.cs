/*
 * Controls a character sprite: Work sets the Work bool on the first child's Animator, Flip mirrors
 * it by setting local scale to (-1,1,1) or (1,1,1), and Start records the world position and sets
 * Inited.
 */
using UnityEngine;

public class JohnSpriteController : MonoBehaviour
{
    private bool work;
    public bool Work
    {
        get
        {
            return work;
        }

        set
        {
            work = value;
            transform.GetChild(0).GetComponent<Animator>().SetBool("Work", value);
        }
    }

    private bool flip;
    public bool Flip
    {
        get
        {
            return flip;
        }

        set
        {
            flip = value;

            transform.localScale = new Vector3(value ? -1 : 1, 1, 1);
        }
    }

    public Vector3 StartPosition = new Vector3(-1,-1,-1);
    public bool Inited;

    void Start ()
    {
        StartPosition = transform.position;
        Inited = true;
    }
}
