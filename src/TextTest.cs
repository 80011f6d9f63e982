using QUARILOR.TextManager;
using UnityEngine;

public class TextTest : MonoBehaviour
{
    private void Start()
    {
        // Uses TextManagerGS from QUARILOR.TextManager, not the TextManager class here.
        print("STAT" + TextManagerGS.Get("pup_key_l1"));
    }
    // Update is called once per frame
    void Update()
    {

    }
}
