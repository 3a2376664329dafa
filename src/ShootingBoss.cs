/*
 * Runs a two-phase boss fight from Update and wall triggers. First the boss waits at one side
 * level with the player, and each wall contact starts a dash across with a guide spawned above the
 * player; three strikes end this phase. Then it hovers at height 10 over the player's zone,
 * enables extra parts and fires once per counted wall contact. After four contacts it rises off
 * screen, clears the generator's boss flag and destroys itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ShootingBoss : MonoBehaviour
{
    public GameObject shot;
    public GameObject player;

    public GameObject guide;
    private bool rightSide = true;
    public GameObject gen;
    private bool isShooting;
    private bool isDash;

    public GameObject[] nextPhaseParts;

    public Vector3 leftPos;
    public Vector3 rightPos;

    //dashing
    private float timePast = 0;
    /// <summary>
    /// On a wall hit, time and timePast are set to the same value, so time - timePast counts the
    /// seconds since that dash began.
    /// </summary>
    private float time = 0;
    public Vector3 target;

    //shooting
    public Animator rightBlast;
    public Animator leftBlast;
    public Animator bodyAnim;
    private float timePast2 = 0;
    private float time2 = 0;
    private int strikeCount = 0;
    private int endCount = 0;

    private bool nextPhase = false;
    private bool colEncounter = false;
    
    // Start is called before the first frame update
    void Start()
    {
        target.x = 14;
        target.z = 0;
        player = GameObject.Find("player");
        gen = GameObject.Find("generatorHolder");
    }

    // Update is called once per frame
    void Update()
    {
        
        if (isDash)
        {
            time += Time.deltaTime;
            // The dash ends only when the boss is on target and 3 s have passed. Until 1.5 s it
            // holds still, then moves up to 2 units per frame. MoveTowards lands exactly on
            // target, so the equality can succeed.
            if (gameObject.transform.position == target && time - timePast > 3.0f)
            {
                isDash = false;
                gameObject.transform.eulerAngles += new Vector3(0, 180f, 0);
            }
            else if (time - timePast > 1.5f)
            {
                gameObject.transform.position = Vector3.MoveTowards(gameObject.transform.position, target, 2.0f);
            }
        }
        else
        {
            time2 += Time.deltaTime;
            if (strikeCount < 3)
            {
                // Between dashes it waits at the last target's x, 3 units below the player; before
                // the first dash that is x = 14 from Start.
                gameObject.transform.position = new Vector3(target.x, player.transform.position.y - 3, 0);

            }
            else if (endCount >= 4)
            {
                gameObject.transform.position = Vector3.MoveTowards(gameObject.transform.position, new Vector3(0, 25, 0), 0.2f);
                if(gameObject.transform.position == new Vector3(0, 25, 0))
                {
                    gen.GetComponent<generator>().bossShootOn = false;
                    Destroy(gameObject);
                }
            }
            else
            {
                nextPhase = true;
                float p = player.transform.position.x;
                
                // The ranges overlap and the first match wins: p = 2.5 and p = -2.5 both go to the
                // centre. Beyond ±8 the boss stays where it is.
                if (p > -3 && p < 3)
                {
                    gameObject.transform.position = Vector3.MoveTowards(gameObject.transform.position, new Vector3(0, 10, 0), 0.35f);
                }
                else if (p > -8 && p < -2)
                {
                    gameObject.transform.position = Vector3.MoveTowards(gameObject.transform.position, new Vector3(-5, 10, 0), 0.35f);
                }
                else if (p > 2 && p < 8)
                {
                    gameObject.transform.position = Vector3.MoveTowards(gameObject.transform.position, new Vector3(5, 10, 0), 0.35f);
                }
                
                bodyAnim.SetBool("shootPhase", true);
                for (int k = 0; k < nextPhaseParts.Length; k++)
                {
                    nextPhaseParts[k].SetActive(true);
                }
                // The window is 0.8 s but Shoot lasts 1 s, so isShooting blocks a second shot and
                // only one fires until the next counted wall contact resets time2.
                if(time2 - timePast2 > 2.7f && time2- timePast2 < 3.5f)
                {
                    if (!isShooting)
                    {
                        
                        StartCoroutine(Shoot());
                    }
                }
                else if(time2- timePast2 >= 3.5f)
                {
                    colEncounter = false;
                }

            }


        }
       
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        print("collision!!!");
        if (collision.gameObject.name == "wall" && isDash == false && strikeCount < 3)
        {
            timePast = Time.deltaTime;
            time = Time.deltaTime;
            strikeCount += 1;
            target.y = player.transform.position.y;
            // When rightSide is true the dash goes to x = -14 with the guide tilted -20 degrees;
            // flipping it sends the next dash back to 14.
            target.x = rightSide ? -14 : 14;
            int ang = rightSide ? -20 : 20;
            Instantiate(guide, player.transform.position + new Vector3(0, 17, 0), Quaternion.Euler(new Vector3(0f, 0f, ang)));
            rightSide = !rightSide;
            isDash = true;
        }
        if (collision.gameObject.name == "wall" && nextPhase && endCount < 4 && colEncounter == false)
        {
            // Only contacts once the boss has settled at height 10 count, and colEncounter stops
            // one approach from counting twice before the window ends.
            if (gameObject.transform.position.y == 10)
            {
                colEncounter = true;
                endCount += 1;
                timePast2 = Time.deltaTime;
                time2 = Time.deltaTime;
            }
        }
    }

    IEnumerator Shoot()
    {

        isShooting = true;
        // Random.Range with ints excludes 2, so rand is 0 (left offset and animator) or 1 (right).
        int rand = Random.Range(0, 2);
        Vector3 pos = rand == 0 ? leftPos : rightPos;
        Instantiate(shot, pos + gameObject.transform.position, Quaternion.identity);
        if (rand == 1)
        {
            rightBlast.SetBool("shootR", true);
        }
        else
        {
            leftBlast.SetBool("shootL", true);
        }
        
        
        yield return new WaitForSeconds(1.0f);
        if (rand == 1)
        {
            rightBlast.SetBool("shootR", false);
        }
        else
        {
            leftBlast.SetBool("shootL", false);
        }
        isShooting = false;
    }
}
