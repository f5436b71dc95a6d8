/*
 * Holds an inspector-set array of GameObjects and has no behaviour of its own.
 */
using UnityEngine;

public class Roster : MonoBehaviour
{
    public GameObject[] myMembers;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
