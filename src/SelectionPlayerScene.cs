using UnityEngine;

/// <summary>
/// Holds no logic; attaching it adds no behaviour.
/// </summary>
public class SelectionPlayerScene : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
