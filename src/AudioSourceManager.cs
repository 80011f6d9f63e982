using UnityEngine;

/// <summary>
/// Both callbacks are empty; the component adds no behaviour.
/// </summary>
public class AudioSourceManager : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
