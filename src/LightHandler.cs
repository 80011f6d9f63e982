using UnityEngine;

public class LightHandler : MonoBehaviour
{

    Light m_Light;

    public Renderer ren;
    // Start is called before the first frame update
    void Start()
    {
        m_Light = gameObject.GetComponent<Light>();
    }

    // Update is called once per frame
    void Update()
    {
        // Intensity ramps 0 to 1 and back every 2 seconds; color channels use different periods.
        m_Light.intensity = Mathf.PingPong(Time.time, 1);
        m_Light.color = new Color(Mathf.PingPong(Time.time, 1), Mathf.PingPong(Time.time, 2), Mathf.PingPong(Time.time, 0.5f));


        // GI is refreshed every frame; ren must be assigned.
        DynamicGI.UpdateEnvironment();
        ren.UpdateGIMaterials();
    }
}
