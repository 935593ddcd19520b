using UnityEngine;

/// <summary>
/// Holds the two cosmetics page objects as Inspector fields; nothing in this class switches between
/// them.
/// </summary>
public class CosmeticPageManager : MonoBehaviour
{
    public GameObject cosmeticsPage1;
    public GameObject cosmeticsPage2;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
    }
}
