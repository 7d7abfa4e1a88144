using UnityEngine;

/// <summary>
/// Holds no state, and its Start and Update are empty.
/// </summary>
public class PlayLastCart : MonoBehaviour
{
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
