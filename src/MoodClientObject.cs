/*
 * Shows a client's mood as a sprite and plays one of four particle effects for a mood rising or
 * falling, either while the client stays or as the client leaves.
 */
using UnityEngine;

public class MoodClientObject : MonoBehaviour
{
    [SerializeField]
    private ParticleSystem moodUp;

    [SerializeField]
    private ParticleSystem moodDown;

    [SerializeField]
    private ParticleSystem moodUpLeave;

    [SerializeField]
    private ParticleSystem moodDownLeave;

    [SerializeField]
    private SpriteRenderer sprite;

    [SerializeField]
    private Sprite[] sprites; 

    public void UpdateVisuals(int value)
    {
        // Sprites are indexed from the end. With five sprites, value 0 picks the last and value 4
        // picks the first, so value must lie from 0 to Length-1.
        sprite.sprite = sprites[sprites.Length-1-value];
    }
    public void Show()
    {
        GetComponent<SpriteRenderer>().enabled = true;
    }
    public void Hide()
    {
        GetComponent<SpriteRenderer>().enabled = false;
    }

    public void MoodUp()
    {
        moodUp.Play();
    }

    public void MoodDown()
    {
        moodDown.Play();
    }

    public void MoodUpLeave()
    {
        moodUpLeave.Play();
    }

    public void MoodDownLeave()
    {
        moodDownLeave.Play();
    }
}
