/*
 * Tilts a balloon against its sideways motion: Update picks a target angle from velocity,
 * FixedUpdate eases the rotation toward it, and a collision zeroes sensibility, which climbs back
 * to 1 over one second.
 */
using UnityEngine;

public class Baloon : MonoBehaviour
{
    private Rigidbody2D rb;
    public float targetRotation;
    float rot;
    public float sensibility = 1f;
    public float recoverSpeed = 2f;

    
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
    }

    
    void Update()
    {


        if(sensibility< 1)
        {
            sensibility += Time.deltaTime;
            if(sensibility > 1)
            {
                sensibility = 1;
            }
        }

        
        // Clamping limits the tilt to ±15 degrees; for example, velocity.x of 2 gives -10.
        targetRotation = -5 * Mathf.Clamp(rb.velocity.x, -3, 3);
    }

    private void FixedUpdate()
    {
        rot = Mathf.Lerp(rot, targetRotation, 5 * Time.deltaTime);
        transform.rotation = Quaternion.Euler(0, 0, rot);
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        sensibility = 0;
    }
}
