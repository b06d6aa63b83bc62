using UnityEngine;

public class Gift : MonoBehaviour
{
    public int giftType;
    private bool isTaken = false;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Any trigger contact removes the gift. Destroy takes effect at the end of the frame, so the
    /// reward code below still runs, once only when the body and a wheel enter in the same step.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D other)
    {
        Destroy(gameObject);
        if(!isTaken && (other.GetComponent<CarController>() != null || other.GetComponent<FrontWheelController>() != null || other.GetComponent<BackWheelController>() != null))
        {
            isTaken = true;
            // Type 1 adds a missile and type 2 adds a jump. Any other value only removes the gift.
            if(giftType == 1)
            {
                CarAudio.singleton.PlayGiftSound();
                GameControl.singleton.MissileAmountAdd();
            }

            if(giftType == 2)
            {
                CarAudio.singleton.PlayGiftSound();
                GameControl.singleton.UpAmountAdd();
            }

            
        }
    }
}
