using UnityEngine;

/// <summary>
/// Marker only. Having this component makes a character the red one.
/// </summary>
public class RedPlayer : MonoBehaviour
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
