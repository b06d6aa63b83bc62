/*
 * When any collider carrying a CarController enters this trigger, the assigned basketball's
 * Rigidbody2D is woken so physics simulates it again.
 */
using UnityEngine;

public class WakeUpTrigger : MonoBehaviour
{
    public GameObject basketball;

    void Start()
    {
        
    }

    void Update()
    {
        
    }

    void OnTriggerEnter2D(Collider2D other){
        if(other.GetComponent<CarController>()!=null){
            Rigidbody2D basketballRidBody=basketball.GetComponent<Rigidbody2D>();
            basketballRidBody.WakeUp();
        }
    }
}
