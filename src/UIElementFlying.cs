/*
 * Floating UI element that rises Speed units every frame and fades from full alpha to zero over
 * timeLife seconds, then destroys its GameObject. It starts by itself in Start when workInStart is
 * set, or when StartFly is called.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIElementFlying : MonoBehaviour
{
    [SerializeField]
    bool workInStart = true;
    [SerializeField]
    float timeLife = 1f;
    [SerializeField]
    private float Speed = 3f;
    float startTimeLife = 2f;

    private float currentTimeLife;
    private RectTransform rectTransform;

	private void Awake()
	{
        currentTimeLife = timeLife;
        startTimeLife = timeLife;
        if(rectTransform == null)
        {
            rectTransform = GetComponent<RectTransform>();
        }
        Restore();
    }

	void Start ()
    {
        if (workInStart)
        {
            StartCoroutine(StartMove());
        }
    }

    public void StartFly()
    {
        StartCoroutine(StartMove());
    }

    IEnumerator StartMove()
    {
        while (currentTimeLife > 0)
        {
            rectTransform.localPosition += Vector3.up * Speed;
            currentTimeLife -= Time.deltaTime;

            // Example: with timeLife 1, the alpha is 0.75 after 0.25 s.
            GetComponent<CanvasGroup>().alpha = currentTimeLife / startTimeLife;
            yield return null;
        }
        GameObject.DestroyObject(gameObject);
    }

    public void Restore()
    {
        // Resetting the remaining time also lengthens a flight already in progress.
        currentTimeLife = timeLife;
        startTimeLife = timeLife;
        GetComponent<CanvasGroup>().alpha = 1;
    }
}
