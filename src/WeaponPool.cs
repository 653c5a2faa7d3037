using UnityEngine;

/// <summary>
/// Awake and Start are empty, so this component has no behaviour.
/// </summary>
public class WeaponPool : MonoBehaviour 
{


    void Awake()
    {

    }

    // Use this for initialization
    void Start()
    {
        
    }

}
