using UnityEngine;

/// <summary>
/// Empty component; Start and Update have no body.
/// </summary>
public class FXManager : MonoBehaviour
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
