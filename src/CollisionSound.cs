using UnityEngine;

public class CollisionSound : MonoBehaviour
{
    public AudioSource audioSource;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Plays on every collision, however light, and restarts the clip if it is already playing.
    /// </summary>
    void OnCollisionEnter2D(Collision2D collision)
    {
        Debug.Log("Basketball OnCollisionEnter2D");
        audioSource.Play();
    }
}
