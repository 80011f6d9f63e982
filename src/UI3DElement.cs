using UnityEngine;

public class UI3DElement : MonoBehaviour
{
    [SerializeField]
    private Vector3 m_RotationAngles = Vector3.zero;
    [SerializeField]
    private Vector3 m_RotationSpeed = Vector3.zero;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 newEulerAngles = transform.localEulerAngles;

        // Each axis swings ±angle; speed is in radians per second, e.g. speed 2 gives a period of
        // about 3.14 s.
        newEulerAngles.x = Mathf.Sin(Time.time * m_RotationSpeed.x) * m_RotationAngles.x;
        newEulerAngles.y = Mathf.Sin(Time.time * m_RotationSpeed.y) * m_RotationAngles.y;
        newEulerAngles.z = Mathf.Sin(Time.time * m_RotationSpeed.z) * m_RotationAngles.z;

        // Overwrites all three axes each frame, so other rotations of this transform are lost.
        transform.localEulerAngles = newEulerAngles;
    }
}
