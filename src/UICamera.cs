using UnityEngine;

public class UICamera : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Attaches to the main camera with zero offset and rotation, so it follows the view.
        transform.parent = Camera.main.transform;

        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.identity;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
