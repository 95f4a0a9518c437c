/*
 * Makes this collider a trigger that sets the Player object's FirstPersonController.m_Climbing on
 * entry, but only when the player enters below the "top" child; leaving the trigger always clears
 * it.
 */
using UnityEngine;

public class ClimbLadder : MonoBehaviour
{
    public bool climbing;
    GameObject player;
    Transform top;
    void Awake()
    {
        player = GameObject.Find("Player");
        top = transform.Find("top");
    }
    void Start()
    {
        GetComponent<Collider>().isTrigger = true;
    }


    private void OnTriggerEnter(Collider obj)
    {
        if(obj.gameObject == player)
        {
            if (player.transform.position.y < top.position.y)
            {
                player.GetComponent<FirstPersonController>().m_Climbing = true;
            }
        }
    }

    private void OnTriggerExit(Collider obj)
    {
        if(obj.gameObject == player)
        {
            player.GetComponent<FirstPersonController>().m_Climbing = false;
        }
    }
}
