using UnityEngine;

/// <summary>
/// Destroys its object desTime seconds after it starts.
/// </summary>
public class DelayedDestroyer : MonoBehaviour
{
    public float desTime;

    void Start()
    {
        Destroy(gameObject, desTime);
    }
}
