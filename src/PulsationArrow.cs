/*
 * Makes an arrow pulse back and forth. Init places it at a start position, and each frame Update
 * offsets it from that position along its RectTransform's right axis by y times sin(x times the
 * elapsed time).
 */
using UnityEngine;

public class PulsationArrow : MonoBehaviour
{
    float timeLife;
    [SerializeField]
    float x = 6.5f;
    [SerializeField]
    float y = 25f;

    Vector3 startPos;
    bool isMinigame;
    public void Init(Vector3 pos, bool mingame = false)
    {
        isMinigame = mingame;
        if (!mingame)
        {
            transform.GetComponent<RectTransform>().position = pos;
        }
        else
        {
            transform.GetComponent<RectTransform>().position = pos;
        }
        startPos = pos;
    }

    void Update()
    {
        timeLife += Time.deltaTime;
        if (isMinigame)
        {
            transform.GetComponent<RectTransform>().position = startPos + Sinusoide(x, y) * transform.GetComponent<RectTransform>().right;
        }
        else
        {
            transform.GetComponent<RectTransform>().position = startPos + Sinusoide(x, y) * transform.GetComponent<RectTransform>().right;
        }
    }
    /// <summary>
    /// With the defaults x = 6.5 and y = 25, the offset swings between -25 and +25 units, one full
    /// cycle about every 0.97 seconds (2π / 6.5).
    /// </summary>
    public float Sinusoide(float x, float y)
    {
        return y * Mathf.Sin(x * timeLife);
    }
}
