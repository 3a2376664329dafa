/*
 * Nudges this object's animation speed once at start: Random.Range(0, 3) yields 0, 1 or 2, giving
 * +0.2, -0.2 or no change.
 */
using UnityEngine;

public class Smasher : MonoBehaviour
{
    
    // Start is called before the first frame update
    void Start()
    {
        int rand = Random.Range(0, 3);

        if(rand == 0)
        {
            GetComponent<Animator>().speed += 0.2f;
        }
        else
        {
            if (rand == 1)
            {
                GetComponent<Animator>().speed -= 0.2f;
            }
        }
        

    }

   
    
}
